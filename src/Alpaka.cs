/*
 * A creature behaviour that holds the end-of-game state AlpakaManager checks. Resume re-skins it
 * and can make it tappable. DoLastTouch runs as a coroutine after a confirmation is accepted: it
 * clears the prompt, plays its own sound unless volume is off, and after one second hands the last
 * stage to the main screen.
 */
using UnityEngine;
using System.Collections;

///アルパカ
public class Alpaka : MonoBehaviour
{
	///メイン画面の参照
	public GameAbstruct game;
	
	///背景
	public GameObject back;
	
	///終了確認の種類（0なら確認中でない）
	public int last_query;
	
	///増加処理を止めたフラグ
	public bool ENDING;
	
	///第8惑星のplusのアルパカを戻す（trueならタッチできるalpaka_mainにする）
	public void Resume(bool food)
	{
		renderer.material.mainTexture = Textures.Load("alpaka_main");
		if(food)
		{
			gameObject.name = "alpaka_main";
			// The name change plus a 200 by 200 box is what lets Physics.Raycast, and so a tap,
			// find this creature.
			gameObject.AddComponent<BoxCollider>().size = new Vector3(200 , 200 , 1);
		}
	}
	
	///終了確認で「はい」が選ばれた時の処理
	public IEnumerator DoLastTouch()
	{
		// Clearing the query kind first marks the prompt as closed before the one-second wait.
		last_query = 0;
		Textures.StopLastQuery();
		
		//GOODの長音
		if(Data.volume_off == Data.NO)
		{
			audio.Play();
		}
		yield return new WaitForSeconds(1.0f);
		
		game.StartCoroutine(game.ShowLastStage(Data.LAST_CHAOS));
	}
}
