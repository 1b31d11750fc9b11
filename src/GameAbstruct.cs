/*
 * Base of the main screen. Book calls Resume through its game reference; Alpaka and AlpakaManager
 * call ShowLastStage, PlayAttack and PlayMix and start coroutines on it. GetRaycastObj turns a
 * screen point into the object whose collider is hit, or null when nothing is there.
 */
using UnityEngine;
using System.Collections;

///メイン画面の抽象クラス
public abstract class GameAbstruct : MonoBehaviour
{
	public abstract void Start();
	public abstract void Resume(bool first);
	public abstract void Update();
	public abstract IEnumerator TouchEvent();
	public abstract void PlayAttack();
	public abstract void PlayMix();
	public abstract void PlayClick();
	public abstract IEnumerator PlayBGM();
	public abstract IEnumerator StopBGM();
	public abstract IEnumerator ShowLastStage(int _level);
	public abstract void OnGUI();
	
	///画面上の位置にあるオブジェクトを返す（なければnull）
	public GameObject GetRaycastObj(Camera cam, Vector3 pos)
	{
		RaycastHit hit;
		if(Physics.Raycast(cam.ScreenPointToRay(pos) , out hit))
		{
			// The collider's owning object is returned, so callers can compare it by name, as the
			// food creatures are.
			return hit.collider.gameObject;
		}
		return null;
	}
}
