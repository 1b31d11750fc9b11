/*
 * Holds the game's art in static fields. The energy label and button images load with the class's
 * static initialization. The other images stay null until a stage calls the matching Start method,
 * and StopLastQuery sets the prompt images back to null. Load reads "texture/" plus a name through
 * Resources and gives null whenever the result is not a Texture2D.
 */
using UnityEngine;

///画像（素材がないので空の画像）
public static class Textures
{
	///エネルギーの文字
	public static Texture2D energy_str = Load("energy_str");
	
	///ボタン
	public static Texture2D icon_status = Load("icon_status");
	public static Texture2D icon_album = Load("icon_album");
	public static Texture2D tweet = Load("tweet");
	public static Texture2D icon_volume = Load("icon_volume");
	public static Texture2D icon_retry = Load("icon_retry");
	
	///ゲームの説明
	public static Texture2D game_desc;
	
	///パワーと女神の文字
	public static Texture2D power_str;
	public static Texture2D god_str;
	
	///確認画面
	public static Texture2D last_query_back;
	public static Texture2D query_yes;
	public static Texture2D query_no;
	
	///MAX達成記念メッセージ
	public static Texture2D ending_desc_1;
	
	///メインのアルパカの画像とその描画先
	public static Texture2D alpaka;
	public static Renderer alpaka_renderer;
	
	///画像を読み込む
	public static Texture2D Load(string name)
	{
		return Resources.Load("texture/" + name) as Texture2D;
	}
	
	///メインのアルパカを種類nで表示する
	public static void StartOtherAlpaka(int n)
	{
		// For example, n = 3 loads "alpaka_3". The creature is re-skinned only after
		// AlpakaManager.Run has stored its renderer.
		alpaka = Load("alpaka_" + n);
		if(alpaka_renderer != null)
		{
			alpaka_renderer.material.mainTexture = alpaka;
		}
	}
	
	///CHAOSの画像
	public static void StartAlpakaParts()
	{
		power_str = Load("power_str");
	}
	
	///女神戦の画像
	public static void StartGodFight()
	{
		god_str = Load("god_str");
	}
	
	///女神の画像（女神戦の画像と同じ）
	public static void StartAlpakaGodness()
	{
		god_str = Load("god_str");
	}
	
	///初回の説明
	public static void GameFirst()
	{
		game_desc = Load("game_desc");
	}
	
	///確認画面の画像
	public static void StartLastQuery(int kind)
	{
		last_query_back = Load("last_query_back_" + kind);
		query_yes = Load("query_yes");
		query_no = Load("query_no");
	}
	
	///確認画面を閉じる
	public static void StopLastQuery()
	{
		// Null images make GuiImage.Draw draw nothing, which hides the prompt.
		last_query_back = query_yes = query_no = null;
	}
	
	///MAX達成記念メッセージ（MAXの時だけ）
	public static void StartEndingDesc(int _level)
	{
		// Other levels clear the message, so it only shows after MAX.
		ending_desc_1 = _level == Data.LAST_GOD ? Load("ending_desc_1") : null;
	}
}
