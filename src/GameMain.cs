/*
 * Drives the main alpaka screen. Start picks which alpaka visuals to create from Data.level and
 * the god flags, then Resume(true) builds the HUD gauges and starts alpaka_manager. While running
 * is true, Update launches TouchEvent every frame, which routes three kinds of input: presses on
 * the HUD icons, releases on the yes/no confirmation dialog, and held touches on alpaka objects to
 * alpaka_manager.TouchFoodAlpaka. Opening the book or album clears running until Resume is called
 * again, and OnGUI hides the icons while either is open. ShowLastStage is a timed coroutine that
 * brightens and darkens the ambient light around the BGM, stops all alpakas, sets ENDING to blank
 * the HUD, and then hands over to ending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GameMain : GameAbstruct
{
	///AlpakaManagerの参照
	public AlpakaManager alpaka_manager;
	
	///メイン画面のヘルプクラスの参照
	public GameHelp help;
	
	///動作に関する処理群のクラスの参照
	public Manager m;
	
	///効果音
	public AudioClip clip_attack;
	public AudioClip clip_mix;
	
	///BGM
	public GameObject bgm;
	
	///特殊動作中のフラグ
	public bool running;
	
	///本画面の参照
	public Book book;
	
	///アルバム画面の参照
	public Album album;
	
	///終了確認中のフラグ
	public int last_query_count;
	
	///MAX→CHAOS終了のフラグ
	public bool ENDING;
	
	///エンディングクラスの参照
	public Ending ending;
	
	///MAX達成記念時のフラグ
	public bool ending_desc;
	
	///リトライ中のフラグ
	public bool retry_query;
	
	///リトライボタン表示のフラグ
	public bool retry_icon;
	
	///リトライボタン表示を一度通過したフラグ
	public bool retry_touched;
	
	///メイン画面生成時の処理
	public override void Start()
	{
		// Level 9 or 10 chooses variant 1, or variant 3 when level 10 also has god_enable == YES
		// and god_hp at 0; every other level uses variant 0.
		if(Data.level != 9 && Data.level != 10)
		{
			//MAXでもCHAOSでもない場合
			Textures.StartOtherAlpaka(0);//アルパカを表示する
		}else{
		
			//alpha
			if(Data.level == 10 && Data.god_enable == Data.YES && Data.god_hp == 0)
			{
				Textures.StartOtherAlpaka(3);
			}else{
				Textures.StartOtherAlpaka(1);
			}
		}
	
		//CHAOS
		if(Data.level == 10)
		{
			//7体のアルパカを開始する
			Textures.StartAlpakaParts();
			Textures.StartGodFight();
		}
	
		//god-n
		if(Data.god_enable == Data.YES)
		{
			Textures.StartAlpakaGodness();
		}

		// Resume(true) runs the one-time HUD setup and alpaka_manager.Run(), so the alpaka_god
		// calls further down happen after that setup.
		Resume(true);//メイン画面のゲームを開始する
		
		//初回フラグ
		if(PlayerPrefs.GetInt(".GAME_FIRST") == 0)
		{
			// PlayerPrefs.GetInt returns 0 for a missing key, so the first launch shows dialog 12
			// and then stores a nonzero value, and later launches skip it.
			Textures.GameFirst();
			GuiResources.game_desc.ShowDialog(12);
			
			PlayerPrefs.SetInt(".GAME_FIRST" , 9999);
			PlayerPrefs.Save();
		}
		
		//Webクラスを呼び出す
		WebMediator.Install();
		
		//第8惑星をリロードしたらplus1から開始する
		if(Data.level == 7 && Data.level_8_plus > 0)
		{
			alpaka_manager.alpaka_god[0].Resume(true);
			alpaka_manager.alpaka_god[1].Resume(false);
		}
		
		StartCoroutine(PlayBGM());//BGMをオンにする
		
		//MAX以上ならリトライボタンを作成する
		if(Data.level >= Data.LAST_GOD)
		{
			// Levels from LAST_GOD upward also switch to variant 3 and enable the retry icon that
			// OnGUI draws and TouchEvent accepts.
			Textures.StartOtherAlpaka(3);
			retry_icon = true;
		}
		
		//MAXまでクリアしてChaosで終了した場合
		if(Data.level == Data.LAST_CHAOS)
		{
			// Starting at LAST_CHAOS restores the state ShowLastStage leaves behind: a 40% grey
			// background and alpaka.ENDING set so growth stays stopped.
			alpaka_manager.alpaka.back.renderer.material.color = new Color(0.4f, 0.4f, 0.4f, 1);
			alpaka_manager.alpaka.ENDING = true;//増加処理を止める
		}
	}
	
	///メイン画面の再生処理
	public override void Resume(bool first)
	{
		// Only the first call builds the HUD; every call clears the book and album references and
		// sets running, so a later Resume(false) reopens touch handling after the book or album.
		if(first)
		{
			//初回限定
			GuiResources.StartMain();
			
			if(Data.level == 7 && Data.level_8_plus > 0)
			{
				// In this case the gauge target and the number are set to GetNextExp instead of
				// exp, so the gauge starts full; false skips the fill animation.
				GuiResources.SetEnergyGauge(Data.exp , Data.GetNextExp());//エネルギーゲージの描画調整
				GuiResources.energy_gauge.SetNextValue(Data.GetNextExp() , false);//ゲージの目安目盛りのみ合わせる
				GuiResources.energy_num.SetNumber(Data.GetNextExp() , false);//個数アニメなし
			}else{
				GuiResources.SetEnergyGauge(Data.exp , Data.GetNextExp());//エネルギーゲージの描画調整
				GuiResources.energy_gauge.SetNextValue(Data.exp , false);//ゲージアニメなし
				GuiResources.energy_num.SetNumber(Data.exp , false);//個数アニメなし
			}
			//パワーゲージ（スターフォックス64のシールドを参考に改変して取り入れる→参考にはしたけど最終形で取り入れることにした）
			if(Data.level == 10)
			{
				// Power and god gauges are created only at level 10, and OnGUI draws them under
				// the same level check.
				GuiResources.StartPowerGauge(Data.power , Data.POWER_MAX);
				GuiResources.power_gauge.SetNextValue(Data.power , false);//ゲージアニメなし
			
				GuiResources.StartGodGauge(Data.god_hp , Data.GOD_HP_MAX);
				GuiResources.god_gauge.SetNextValue(Data.god_hp , false);//ゲージアニメなし
			}
			
			alpaka_manager.Run();//アルパカの準備
			alpaka_manager.FoodAlpakaEnable(true);//フードアルパカの処理を初期化する
		}
		
		book = null;
		album = null;
		running = true;//更新処理を開放する
	}
	
	///メイン画面の更新処理
	public override void Update()
	{
		if(running)
		{
			// TouchEvent runs synchronously up to its first yield, so input is read in this same
			// frame; because a new coroutine starts every frame, several can overlap while one is
			// waiting.
			StartCoroutine(TouchEvent());//タッチイベント
		}
	}
	
	///タッチされた時のイベント
	public override IEnumerator TouchEvent()
	{
		if(Input.GetMouseButtonUp(0))//タッチが放されたとき
		{
			// Input.mousePosition counts y from the bottom while the GUI rects count from the top,
			// so y is flipped before the Contains tests.
			Vector3 pos = new Vector3(Input.mousePosition.x , Screen.height - Input.mousePosition.y);//タッチ位置を取得する
		
			//最終確認中である場合
			if(alpaka_manager.alpaka.last_query != 0 || retry_query)
			{
				// Yes needs two release cycles: the first release raises last_query_count to 1,
				// the second to 2, which triggers the action; the press handling further down
				// plays the click only on that second press.
				if(GuiResources.last_query_yes.rect.Contains(pos))
				{
					//終了確認中にクリックした場合
					last_query_count++;
					if(last_query_count >= 2)
					{
						if(!retry_query)
						{
							alpaka_manager.alpaka.StartCoroutine_Auto(alpaka_manager.alpaka.DoLastTouch());//GOODの長音
						}else{
							// A release during the 0.5 s wait starts another coroutine that can
							// reach this branch again, so retry_touched limits GameRetry to one
							// call.
							if(!retry_touched)//リトライ操作は1回だけ処理する
							{
								retry_touched = true;
								
								Data.GameRetry();
							}
						
							yield return new WaitForSeconds(0.5f);//SEを聞かせてから終了する
							
							Application.Quit();
						}
					}
				}else if(GuiResources.last_query_no.rect.Contains(pos)){
					//終了が選択された場合
					last_query_count = 0;
					// No resets the count and both query flags, so a later yes starts again from
					// zero.
					alpaka_manager.alpaka.last_query = 0;
					retry_query = false;
					
					Textures.StopLastQuery();//エレベーターを戻す
				}
			}
		}else if(Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))//タッチされている時
		{
			// Icons react only on the press frame; held frames skip this block and go straight to
			// the raycast, so holding on an alpaka keeps calling TouchFoodAlpaka every frame.
			if(Input.GetMouseButtonDown(0))//長押しでなくなるSE用の判定式
			{
					Vector3 pos = new Vector3(Input.mousePosition.x , Screen.height - Input.mousePosition.y);//タッチ位置を取得する
					if(GuiResources.icon_status.rect.Contains(pos))
					{
						if(alpaka_manager.alpaka.last_query == 0)//終了確認中は無効
						{
							running = false;//本を開く間は落ち着かないので止める
							PlayClick();
						
							GameObject book_obj = Instantiate(Resources.Load("prefab/Book")) as GameObject;
							book = (Book)book_obj.GetComponent(typeof(Book));
							book.Open(this);
						}
						// yield break ends this coroutine, so an icon press never also touches an
						// alpaka behind it.
						yield break;
					}else if(GuiResources.icon_album.rect.Contains(pos)){
						// This language and three-flag test matches the one that gates drawing in
						// OnGUI, so the album icon only responds when it is visible.
						if(Application.systemLanguage == SystemLanguage.Japanese && Data.last_god == Data.YES && Data.last_chaos == Data.YES && Data.last_alpaka == Data.YES)//アルバムの解放は全クリ条件＋需要が高い日本語の場合
						{
							//終了確認中以外で日本語の場合
							if(alpaka_manager.alpaka.last_query == 0)
							{
								running = false;//本を開く間は落ち着かないので止める
								PlayClick();
							
								GameObject album_obj = Instantiate(Resources.Load("prefab/Album")) as GameObject;
								album = (Album)album_obj.GetComponent(typeof(Album));
								album.Open(this);
							}
						}
						yield break;
					}else if(GuiResources.icon_retry != null && GuiResources.icon_retry.rect.Contains(pos)){
						if(retry_icon)
						{
							PlayClick();
							
							//終了確認
							Textures.StartLastQuery(Data.LEVEL_ALL_MAX);
							GuiResources.StartLastQuery();
							
							retry_query = true;
						}
						yield break;
					}else if(GuiResources.tweet.rect.Contains(pos)){
						if(alpaka_manager.alpaka.last_query == 0)//終了確認中は無効
						{
							PlayClick();
						
							//ツイートする
							WebMediator.DoTweet(Data.GetTweetStr());
						}
						yield break;
					}else if(GuiResources.icon_volume.rect.Contains(pos)){
						// Volume works even during a confirmation; when ChangeVolume returns true
						// the BGM stops, otherwise the fade-in coroutine runs, and that coroutine
						// plays only when volume_off is NO.
						PlayClick();//終了確認中でも処理する
						
						//音量変更ボタンが押された
						if(Data.ChangeVolume())
						{
							bgm.audio.Stop();
						}else{
							StartCoroutine(PlayBGM());//音を鳴らす
						}
						yield break;
					}else{
						//どの判定にも該当しなかった場合
						if(alpaka_manager.alpaka.last_query != 0 || retry_query)
						{
							if(GuiResources.last_query_yes.rect.Contains(pos))
							{
								// last_query_count is 1 only on the second yes press, so the click
								// sounds with the press that will confirm.
								if(last_query_count == 1)
								{
									PlayClick();
								}
							}else if(GuiResources.last_query_no.rect.Contains(pos)){
								PlayClick();
							}
						}
					}
				}
			
				//アルパカを操作する
				// The raycast uses the raw mousePosition, not the flipped one, because
				// screen-space rays count y from the bottom.
				GameObject obj = GetRaycastObj(Camera.main , Input.mousePosition);
				// Alpaka touches need a level below LEVEL_MAX and no open confirmation; each
				// object name then adds its own level condition before TouchFoodAlpaka is called.
				if(obj != null && Data.level < Data.LEVEL_MAX && alpaka_manager.alpaka.last_query == 0 && !retry_query)//終了確認中は無効
				{
					if(obj.name == "alpaka")//ノーマル
					{
						alpaka_manager.TouchFoodAlpaka(obj);
					}else if(obj.name == "alpaka_main")//6体の詰め合わせalpaka_main 
					{
						if(Data.level == 7 && Data.level_8_plus > 0)
						{
							alpaka_manager.TouchFoodAlpaka(obj);
						}
					}else if(obj.name == "alpaka_god"){//第8惑星
						if(Data.level == 8)
						{
							alpaka_manager.TouchFoodAlpaka(obj);
						}
					}else if(obj.name == "alpaka_angel"){//第9惑星
						if(Data.level == 9 || Data.level == 10)
						{
							alpaka_manager.TouchFoodAlpaka(obj);
						}
					}else if(obj.name == "godness"){//第11惑星n
						if(Data.level == 10 && Data.god_enable == Data.YES)
						{
							alpaka_manager.TouchFoodAlpaka(obj);
						}
					}else if(obj.name == "human"){//ヒューGスがアルパカになったときに食べられるようになる黒歴史
						if(Data.level == 10 && Data.god_enable == Data.YES && Data.god_hp == 0)
						{
							alpaka_manager.TouchFoodAlpaka(obj);
						}
					}
				}
			}
		}
	
	///専用の効果音切り替えを行う攻撃用再生処理
	public override void PlayAttack()
	{
		if(Data.volume_off == Data.NO)
		{
			// Attack always restarts its clip, even if it is already playing.
			audio.Stop();
			audio.clip = clip_attack;
			audio.Play();
		}
	}
	
	///専用の効果音切り替えを行う合体用再生処理
	public override void PlayMix()
	{
		if(Data.volume_off == Data.NO)
		{
			// Repeated mix calls while the mix clip is playing leave it running instead of
			// restarting it; coming from another clip, that clip is stopped first.
			if(audio.clip == clip_mix)
			{
				if(!audio.isPlaying)
				{
					audio.Play();
				}
			}else{
				audio.Stop();
				audio.clip = clip_mix;
				audio.Play();
			}
		}
	}
	
	///クリック時の再生処理
	public override void PlayClick()
	{
		if(Data.volume_off == Data.NO)
		{
			// The click uses the AudioSource on m, so it does not replace the attack or mix clip
			// on this object's source.
			m.audio.Play();//アルパカをの出現を止めないため
		}
	}
	
	///BGMを再生する
	public override IEnumerator PlayBGM()
	{
		if(Data.volume_off == Data.NO)
		{
			// Fades in over 0.5 s in five 0.1 steps, from 0.5 to 1.0.
			bgm.audio.volume = 0.5f;
			bgm.audio.Play();
			yield return new WaitForSeconds(0.1f);
			bgm.audio.volume = 0.6f;
			yield return new WaitForSeconds(0.1f);
			bgm.audio.volume = 0.7f;
			yield return new WaitForSeconds(0.1f);
			bgm.audio.volume = 0.8f;
			yield return new WaitForSeconds(0.1f);
			bgm.audio.volume = 0.9f;
			yield return new WaitForSeconds(0.1f);
			bgm.audio.volume = 1.0f;
		}
	}
	
	///BGMの終了処理
	public override IEnumerator StopBGM()
	{
		// Fades from 0.9 to 0.5 over 0.5 s, then stops and restores volume 1.0 so the source is
		// not left quiet.
		bgm.audio.volume = 0.9f;
		yield return new WaitForSeconds(0.1f);
		bgm.audio.volume = 0.8f;
		yield return new WaitForSeconds(0.1f);
		bgm.audio.volume = 0.7f;
		yield return new WaitForSeconds(0.1f);
		bgm.audio.volume = 0.6f;
		yield return new WaitForSeconds(0.1f);
		bgm.audio.volume = 0.5f;
		yield return new WaitForSeconds(0.1f);
		
		bgm.audio.Stop();
		bgm.audio.volume = 1.0f;//値をクリアする
	}
	
	///エネルギーが1000を超え、強制終了エフェクトを演出する
	public override IEnumerator ShowLastStage(int _level)
	{
		//CHAOSへの移行であれば クリア数を反映させ+1する
		if(_level == Data.LAST_CHAOS)
		{
			// Only the switch to LAST_CHAOS runs ChaosArea and dims the background to 40% grey.
			alpaka_manager.ChaosArea();
		
			//アルパカの背景を黒くする
			alpaka_manager.alpaka.back.renderer.material.color = new Color(0.4f, 0.4f, 0.4f, 1);
		}
		
		//MAX達成記念メッセージ表示()
		Textures.StartEndingDesc(_level);
		// Timeline from here: a 1 s pause, an optional 5 s message, 1.2 s of brightening, 8 s of
		// play, growth stops, 3 s more, 1.5 s of darkening, BGM fade and full stop, then 0.5 s to
		// black; that is 15.2 s before EndingStart, or 20.2 s with the message.
		GuiResources.StartEnding();
		
		//一息ついてから状態に入る
		yield return new WaitForSeconds(1.0f);
		//何らかの達成記念の表示を行う
		if(Textures.ending_desc_1 != null)
		{
			// The message stays for 5 s only when StartEndingDesc produced ending_desc_1; OnGUI
			// draws it while ending_desc is true.
			ending_desc = true;
			yield return new WaitForSeconds(5.0f);
			ending_desc = false;
		}
		
		//飽和して明るくなっていく
		RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f , 1);
		yield return new WaitForSeconds(0.3f);
		RenderSettings.ambientLight = new Color(0.4f, 0.4f, 0.4f , 1);
		yield return new WaitForSeconds(0.3f);
		RenderSettings.ambientLight = new Color(0.6f, 0.6f, 0.6f , 1);
		yield return new WaitForSeconds(0.3f);
		RenderSettings.ambientLight = new Color(0.8f, 0.8f, 0.8f , 1);
		yield return new WaitForSeconds(0.3f);
		RenderSettings.ambientLight = new Color(1.0f, 1.0f, 1.0f , 1);
		
		//明るくなったところでBGMをオンにする
		StartCoroutine(PlayBGM());
		
		//存分に取得する
		yield return new WaitForSeconds(8.0f);
		
		//増加処理を止める
		alpaka_manager.alpaka.ENDING = true;
		
		// alpaka.ENDING only stops growth; play continues for 3 more seconds before the fade-out.
		yield return new WaitForSeconds(3.0f);
		
		//終了間近になると段々暗くしていく
		RenderSettings.ambientLight = new Color(0.8f, 0.8f, 0.8f , 1);
		yield return new WaitForSeconds(0.5f);
		RenderSettings.ambientLight = new Color(0.6f, 0.6f, 0.6f , 1);
		yield return new WaitForSeconds(0.5f);
		RenderSettings.ambientLight = new Color(0.4f, 0.4f, 0.4f , 1);
		yield return new WaitForSeconds(0.5f);
		
		//一段と音と通常動作を消して終了する
		StartCoroutine(StopBGM());
		// AllAlpakaStop halts all alpaka processing, and ENDING makes OnGUI drop the HUD, leaving
		// only the milestone message and the retry dialog.
		alpaka_manager.AllAlpakaStop();//増殖・動作処理を完全にオフとする
		ENDING = true;
		
		RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f , 1);
		yield return new WaitForSeconds(0.5f);
		RenderSettings.ambientLight = new Color(0.0f, 0.0f, 0.0f , 1);
		
		//エンディングに切り替え
		ending.StartCoroutine(ending.EndingStart());
	}
	
	///GUI描画
	public override void OnGUI()
	{
		// With ENDING set, only the milestone message and retry dialog below are drawn.
		if(!ENDING)
		{
			//エネルギー描画
			GuiResources.energy_str.Draw(Textures.energy_str);
			GuiResources.energy_gauge.Draw(false);
			GuiResources.energy_num.Draw(false);
			
			if(book == null && album == null)//本を開いている間とアルバムを開いている間は消す
			{
				//ステータスボタン
				GuiResources.icon_status.Draw(Textures.icon_status);
				
				//アルバムは全クリ＋需要が高い日本語の場合のみ
				if(Application.systemLanguage == SystemLanguage.Japanese && Data.last_god == Data.YES && Data.last_chaos == Data.YES && Data.last_alpaka == Data.YES)
				{
					GuiResources.icon_album.Draw(Textures.icon_album);
				}
				
				//ツイート
				GuiResources.tweet.Draw(Textures.tweet);
				
				//音量変更
				GuiResources.icon_volume.Draw(Textures.icon_volume);
				
				if(Data.level >= Data.LAST_GOD)
				{
					//リトライができた時のみ表示していく
					if(retry_icon)
					{
						GuiResources.icon_retry.Draw(Textures.icon_retry);
					}
				}
			}
			GuiResources.game_desc.Draw(Textures.game_desc , Time.deltaTime);//ゲームの更新説明
			
			//CHAOSにおける処理
			if(Data.level == 10)
			{
				//シールドと宇宙キスGも描画
				if(GuiResources.power_str != null)
				{
					GuiResources.power_str.Draw(Textures.power_str);
					GuiResources.power_gauge.Draw(false);
				}
			
				if(Data.god_enable == Data.YES)
				{
					GuiResources.god_str.Draw(Textures.god_str);
					GuiResources.god_gauge.Draw(false);
				}
				
				// The last_query dialog is drawn only on level 10, while the retry dialog below is
				// drawn on any level whenever retry_query is set.
				if(alpaka_manager.alpaka.last_query != 0)//最終終了確認が行われている場合
				{
					GuiResources.last_query_back.Draw(Textures.last_query_back);//最終終了ベース画像
					GuiResources.last_query_yes.Draw(Textures.query_yes);//"はい"
					GuiResources.last_query_no.Draw(Textures.query_no);//"いいえ"
				}
			}
		}
		
		if(ending_desc)
		{
			//MAX達成記念メッセージ
			GuiResources.ending_desc.Draw(Textures.ending_desc_1);
		}
		
		//リトライ確認中
		if(retry_query)
		{
			GuiResources.last_query_back.Draw(Textures.last_query_back);//最終終了ベース画像
			GuiResources.last_query_yes.Draw(Textures.query_yes);//"はい"
			GuiResources.last_query_no.Draw(Textures.query_no);//"いいえ"
		}
	}
}
