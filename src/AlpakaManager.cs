/*
 * Runs the creatures of the main screen. FoodAlpakaEnable rebuilds the tappable "food" creatures
 * for the saved level. TouchFoodAlpaka applies a tap to Data: it attacks the goddess or adds
 * energy, raises the level, starts the last stage or opens the CHAOS prompt, and saves. The game
 * reference is used for sounds and for the last-stage coroutine. Setting the main creature's
 * ENDING flag freezes all of this.
 */
using UnityEngine;
using System.Collections.Generic;

///アルパカの管理
public class AlpakaManager : MonoBehaviour
{
	///メイン画面の参照
	public GameAbstruct game;
	
	///メインのアルパカ
	public Alpaka alpaka;
	
	///第8惑星のアルパカ（2体）
	public Alpaka[] alpaka_god;
	
	///タッチできるアルパカ
	List<GameObject> foods = new List<GameObject>();
	
	///メインのアルパカの準備
	public void Run()
	{
		Textures.alpaka_renderer = alpaka.renderer;
		alpaka.renderer.material.mainTexture = Textures.alpaka;
	}
	
	///レベルに合ったフードアルパカを作る（falseなら消す）
	public void FoodAlpakaEnable(bool enable)
	{
		// Old foods are always destroyed first, so calling this again after a level change never
		// leaves duplicates.
		foreach(GameObject obj in foods)
		{
			Destroy(obj);
		}
		foods.Clear();
		// Past level 10 (the LAST_GOD and LAST_CHAOS values) no foods are made.
		if(!enable || Data.level > 10)
		{
			return;
		}
		// For example, level 7 gives "alpaka", level 8 gives "alpaka_god", and levels 9 and 10
		// give "alpaka_angel", always at x 160.
		MakeFood(Data.level < 8 ? "alpaka" : Data.level == 8 ? "alpaka_god" : "alpaka_angel" , 160);
		if(Data.level == 10 && Data.god_enable == Data.YES)
		{
			// On level 10 with the goddess enabled, a second target at x 480 is "godness" while
			// her hp lasts and "human" once it reaches 0.
			MakeFood(Data.god_hp > 0 ? "godness" : "human" , 480);
		}
	}
	
	///フードアルパカを1体作る
	void MakeFood(string name , float x)
	{
		GameObject obj = new GameObject(name);
		obj.transform.position = new Vector3(x , 300);
		obj.AddComponent<BoxCollider>().size = new Vector3(200 , 200 , 1);
		obj.AddComponent<MeshRenderer>();
		foods.Add(obj);
	}
	
	///フードアルパカをタッチした時の処理
	public void TouchFoodAlpaka(GameObject obj)
	{
		// Once ENDING is set, taps change nothing and nothing is saved.
		if(alpaka.ENDING)
		{
			return;
		}
		if(obj.name == "godness")
		{
			//女神を攻撃する
			Data.god_hp = Mathf.Max(Data.god_hp - 1 , 0);
			GuiResources.god_gauge.SetNextValue(Data.god_hp , true);
			game.PlayAttack();
			if(Data.god_hp == 0)
			{
				//女神がヒトになる
				FoodAlpakaEnable(true);
			}
		}else{
			Data.exp++;
			GuiResources.energy_gauge.SetNextValue(Data.exp , true);
			GuiResources.energy_num.SetNumber(Data.exp , true);
			game.PlayMix();
			// Energy counts across levels: at level 7 the threshold is 360, so 359 + 1 moves to
			// level 8 and the gauge maximum becomes 450. Level 9 fires only when energy exactly
			// equals 1000. Level 10 opens the prompt at 1000 or more.
			if(Data.level < 9 && Data.exp >= Data.GetNextExp())
			{
				//次の惑星へ
				Data.level++;
				GuiResources.SetEnergyGauge(Data.exp , Data.GetNextExp());
				FoodAlpakaEnable(true);
			}else if(Data.level == 9 && Data.exp == Data.GetNextExp()){
				game.StartCoroutine(game.ShowLastStage(Data.LAST_GOD));
			}else if(Data.level == 10 && Data.exp >= Data.GetNextExp()){
				//終了確認
				alpaka.last_query = Data.LAST_CHAOS;
				Textures.StartLastQuery(Data.LAST_CHAOS);
				GuiResources.StartLastQuery();
			}
		}
		// Every touch that gets this far is saved, attacks included.
		Data.Save();
	}
	
	///CHAOSの暗い見た目にする
	public void ChaosArea()
	{
		foreach(GameObject obj in foods)
		{
			obj.renderer.material.color = new Color(0.4f , 0.4f , 0.4f , 1);
		}
	}
	
	///全てのアルパカを止める
	public void AllAlpakaStop()
	{
		FoodAlpakaEnable(false);
		alpaka.ENDING = true;
	}
}
