/*
 * Saved game state, kept as static int fields that match PlayerPrefs keys by field name. The
 * static constructor loads them on first use and Save writes them all back. Constants give the
 * yes/no values and the special level numbers, and GetNextExp derives the energy threshold from
 * the level.
 */
using UnityEngine;
using System.Reflection;

///セーブデータ
public static class Data
{
	///はい・いいえ
	public const int YES = 1;
	public const int NO = 0;
	
	///惑星は0～8、9がMAX、10がCHAOS。MAXの後がLAST_GOD、CHAOSの後がLAST_CHAOS
	public const int LEVEL_MAX = 11;
	public const int LAST_GOD = 11;
	public const int LAST_CHAOS = 12;
	
	///リトライ確認の画像にだけ使うレベル
	public const int LEVEL_ALL_MAX = 13;
	
	///パワーと女神の体力の最大値
	public const int POWER_MAX = 5;
	public const int GOD_HP_MAX = 5;
	
	///レベルとエネルギー
	public static int level;
	public static int exp;
	
	///第8惑星の追加回数
	public static int level_8_plus;
	
	///CHAOSのパワーと女神
	public static int power;
	public static int god_enable;
	public static int god_hp;
	
	///クリアのフラグ
	public static int last_god;
	public static int last_chaos;
	public static int last_alpaka;
	
	///音量オフのフラグ
	public static int volume_off;
	
	///最初に使われた時に読み込む
	static Data()
	{
		Load();
	}
	
	///保存データから同じ名前で読み込む
	public static void Load()
	{
		// Reflection sees only the public fields; IsLiteral skips the constants, so each remaining
		// int field reads its own key, and a missing key gives 0.
		foreach(FieldInfo f in typeof(Data).GetFields())
		{
			if(!f.IsLiteral) f.SetValue(null, PlayerPrefs.GetInt(f.Name));
		}
	}
	
	///全ての値を保存する
	public static void Save()
	{
		foreach(FieldInfo f in typeof(Data).GetFields())
		{
			// The cast holds because every non-constant field is an int.
			if(!f.IsLiteral) PlayerPrefs.SetInt(f.Name, (int)f.GetValue(null));
		}
		PlayerPrefs.Save();
	}
	
	///このレベルが終わるエネルギー（レベルをまたいで数える）
	public static int GetNextExp()
	{
		// The threshold is 5 × (level + 1) × (level + 2): level 0 gives 10, level 7 gives 360,
		// level 8 gives 450, and level 9 or above gives 1000.
		return level < 9 ? 5 * (level + 1) * (level + 2) : 1000;
	}
	
	///音量を切り替え、オフになったらtrueを返す
	public static bool ChangeVolume()
	{
		volume_off = volume_off == YES ? NO : YES;
		Save();
		return volume_off == YES;
	}
	
	///新しいゲームを保存データにだけ書き込む（MAXだけクリア済みならCHAOS）
	public static void GameRetry()
	{
		// Only PlayerPrefs is written, so the static fields keep the current game until the next
		// Load. The clear flags are untouched, so they survive a retry.
		bool chaos = last_god == YES && last_chaos == NO;
		PlayerPrefs.SetInt("level" , chaos ? 10 : 0);
		PlayerPrefs.SetInt("exp" , 0);
		PlayerPrefs.SetInt("level_8_plus" , 0);
		PlayerPrefs.SetInt("power" , chaos ? POWER_MAX : 0);
		PlayerPrefs.SetInt("god_enable" , chaos ? YES : NO);
		PlayerPrefs.SetInt("god_hp" , chaos ? GOD_HP_MAX : 0);
		PlayerPrefs.Save();
	}
	
	///ツイートの文
	public static string GetTweetStr()
	{
		return "Level " + level + " / Energy " + exp;
	}
}
