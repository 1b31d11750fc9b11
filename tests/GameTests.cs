/*
 * xUnit tests that play the game through the host. Start puts saved values into PlayerPrefs in
 * memory, loads them into Data, builds the scene and runs one frame. The tests then tap GUI
 * rectangles or creatures and wait through frames, checking GUI.drawn, the printed sounds and
 * tweets, and the saved values. Data, PlayerPrefs, the scene, Time and Console are all static, so
 * tests must run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

///Each test opens the main screen as the host does, then taps and waits through the player loop.
public class GameTests
{
	static StringWriter printed;

	///Saved data as "key=value ..." (the intro counts as seen unless it says otherwise).
	static GameMain Start(string saved = "")
	{
		// Each test gets a new writer, so checks on printed sounds see only that test's output.
		Console.SetOut(printed = new StringWriter());
		PlayerPrefs.DeleteAll();
		// Set before the saved string, so a test can override it with 0 to see the intro. The key
		// can never be a field name, so Data.Load ignores it.
		PlayerPrefs.SetInt(".GAME_FIRST", 1);
		foreach(string pair in saved.Split(' ', StringSplitOptions.RemoveEmptyEntries))
			PlayerPrefs.SetInt(pair.Split('=')[0], int.Parse(pair.Split('=')[1]));
		// The static constructor loads only once per process, so each test reloads explicitly.
		Data.Load();
		Application.systemLanguage = SystemLanguage.English;
		GameMain game = Host.BuildScene();
		Engine.Frame();
		return game;
	}

	/// <summary>
	/// Taps one pixel inside the part's top-left corner; both GUI rectangles and Host.Tap count
	/// from the top-left.
	/// </summary>
	static void Tap(GuiImage part) { Host.Tap(part.rect.x + 1, part.rect.y + 1); }

	static void TapCreature(string name)
	{
		// Takes the first object with that name and a box collider and flips y back to a top-left
		// point; it throws if there is none.
		Vector3 p = GameObject.scene.Find(g => g.name == name && g.GetComponent(typeof(BoxCollider)) != null).transform.position;
		Host.Tap(p.x, Screen.height - p.y);
	}

	/// <summary>
	/// Matches drawn lines whose last word is the given texture name or label text.
	/// </summary>
	static bool Drew(string name) { return GUI.drawn.Any(d => d.EndsWith(" " + name)); }

	[Theory]
	[InlineData("level=8", "alpaka_0")]
	[InlineData("level=9", "alpaka_1")]
	[InlineData("level=10 god_enable=1 god_hp=0", "alpaka_3")]
	[InlineData("level=11", "alpaka_3")]
	public void StartShowsTheLevelsCreature(string saved, string art)
	{
		Assert.Equal(art, Start(saved).alpaka_manager.alpaka.renderer.material.mainTexture.name);
	}

	[Fact]
	public void IntroShowsOnlyOnTheFirstRunFor12Seconds()
	{
		Start(".GAME_FIRST=0");
		Assert.True(Drew("game_desc"));
		// At 11.9 seconds the intro is still drawn, and after 0.2 more it is gone. A second build
		// in the same process does not show it again.
		Host.Wait(11.9f);
		Assert.True(Drew("game_desc"));
		Host.Wait(0.2f);
		Assert.False(Drew("game_desc"));
		Host.BuildScene();
		Engine.Frame();
		Assert.False(Drew("game_desc"));
	}

	[Fact]
	public void ChaosShowsGaugesAndTheBgmFadesIn()
	{
		GameMain game = Start("level=10 power=5 god_enable=1 god_hp=3");
		// The music volume starts at half and reaches full within 0.6 seconds.
		Assert.Equal(0.5f, game.bgm.audio.volume);
		Host.Wait(0.6f);
		Assert.Equal(1.0f, game.bgm.audio.volume);
		Assert.True(Drew("power_gauge") && Drew("god_gauge") && !Drew("icon_retry"));
	}

	[Fact]
	public void AfterChaosTheScreenIsDarkWithRetryAndNoGrowth()
	{
		GameMain game = Start("level=12");
		Assert.Equal(0.4f, game.alpaka_manager.alpaka.back.renderer.material.color.r);
		Assert.True(game.alpaka_manager.alpaka.ENDING);
		Assert.True(Drew("icon_retry"));
	}

	[Theory]
	[InlineData("level=0", "alpaka")]
	[InlineData("level=8 exp=300", "alpaka_god")]
	[InlineData("level=9 exp=500", "alpaka_angel")]
	[InlineData("level=10 god_enable=1 god_hp=0", "human")]
	public void EachLevelsCreatureCanBeFed(string saved, string name)
	{
		Start(saved);
		int exp = Data.exp;
		TapCreature(name);
		// Reading PlayerPrefs rather than Data proves the touch was saved.
		Assert.Equal(exp + 1, PlayerPrefs.GetInt("exp"));
		Assert.Contains("sound mix", printed.ToString());
	}

	[Fact]
	public void FeedingToTheThresholdRaisesTheLevel()
	{
		// Level 7's threshold is 360, so one feed from 359 moves to level 8. The next tap must hit
		// "alpaka_god", and energy reaches 361.
		Start("level=7 exp=359");
		TapCreature("alpaka");
		Assert.Equal(8, PlayerPrefs.GetInt("level"));
		TapCreature("alpaka_god");
		Assert.Equal(361, Data.exp);
	}

	[Fact]
	public void NextExpStartsAtTenRisesAndIsAThousandAtMaxAndChaos()
	{
		// The values follow 5 × (level + 1) × (level + 2) for levels 0 to 8, then 1000 for levels
		// 9 and 10.
		Assert.Equal(new[] { 10, 30, 60, 100, 150, 210, 280, 360, 450, 1000, 1000 }, Enumerable.Range(0, 11).Select(level => { Data.level = level; return Data.GetNextExp(); }));
	}

	[Fact]
	public void ClearingMaxPlaysTheLastStageAndSavesTheEnding()
	{
		GameMain game = Start("level=9 exp=999");
		// 999 + 1 equals the level 9 threshold exactly, which starts the last stage. One more feed
		// during the stage still counts, giving 1001.
		TapCreature("alpaka_angel");
		Host.Wait(2);
		Assert.True(Drew("ending_desc_1"));
		Host.Wait(6);
		Assert.Equal(1f, RenderSettings.ambientLight.r);
		TapCreature("alpaka_angel");
		Assert.Equal(1001, Data.exp);
		Host.Wait(13);
		Assert.True(game.ENDING && game.alpaka_manager.alpaka.ENDING);
		Assert.Equal(0f, RenderSettings.ambientLight.r);
		// After the ending, the only thing drawn is the ending image.
		Assert.Equal(new[] { "ending" }, GUI.drawn.Select(d => d.Split(' ').Last()));
		Assert.Equal(11, PlayerPrefs.GetInt("level"));
		Assert.Equal(1, PlayerPrefs.GetInt("last_god"));
	}

	[Fact]
	public void ChaosPromptBlocksTapsNeedsYesTwiceAndEndsInChaos()
	{
		GameMain game = Start("level=10 exp=999 power=5 god_enable=1 god_hp=1");
		// One attack takes hp from 1 to 0, which replaces "godness" with "human".
		TapCreature("godness");
		Assert.Contains("sound attack", printed.ToString());
		// Feeding from 999 to 1000 opens the CHAOS prompt. Further feeds and the status button
		// then change nothing.
		TapCreature("human");
		Alpaka alpaka = game.alpaka_manager.alpaka;
		Assert.Equal(Data.LAST_CHAOS, alpaka.last_query);
		TapCreature("human");
		Tap(GuiResources.icon_status);
		Assert.True(Data.exp == 1000 && game.book == null);
		Tap(GuiResources.last_query_no);
		Assert.Equal(0, alpaka.last_query);
		TapCreature("human");
		Tap(GuiResources.last_query_yes);
		Assert.Equal(Data.LAST_CHAOS, alpaka.last_query);
		// The first yes leaves the prompt open; only the second clears it and plays the creature's
		// "good" sound.
		Tap(GuiResources.last_query_yes);
		Assert.Equal(0, alpaka.last_query);
		Assert.Contains("sound good", printed.ToString());
		Host.Wait(20);
		Assert.Equal(0.4f, alpaka.back.renderer.material.color.r);
		// last_alpaka is saved as 1 because the goddess was defeated before the CHAOS ending.
		Assert.Equal(new[] { 12, 1, 1 }, new[] { "level", "last_chaos", "last_alpaka" }.Select(PlayerPrefs.GetInt));
	}

	[Fact]
	public void RetryAfterMaxNeedsYesTwiceSavesAChaosRunAndQuits()
	{
		GameMain game = Start("level=11 exp=1000 last_god=1");
		Tap(GuiResources.icon_retry);
		// The prompt uses the image for LEVEL_ALL_MAX (13).
		Assert.True(Drew("last_query_back_13"));
		Tap(GuiResources.last_query_no);
		Assert.False(game.retry_query);
		Tap(GuiResources.icon_retry);
		Tap(GuiResources.last_query_yes);
		Tap(GuiResources.last_query_yes);
		// Data.level stays 11 because GameRetry writes only PlayerPrefs; the saved values are a
		// CHAOS run, since MAX is cleared and CHAOS is not.
		Assert.Equal(11, Data.level);
		Host.Wait(1);
		Assert.True(Application.quitting);
		Assert.Equal(new[] { 10, 0, Data.POWER_MAX, 1, Data.GOD_HP_MAX }, new[] { "level", "exp", "power", "god_enable", "god_hp" }.Select(PlayerPrefs.GetInt));
	}

	[Fact]
	public void RetryAfterBothClearsStartsOverAndKeepsTheClears()
	{
		Start("level=12 exp=1200 god_enable=1 last_god=1 last_chaos=1");
		Data.GameRetry();
		// With both clears, the retry starts at level 0 and keeps the clear flags.
		Assert.Equal(new[] { 0, 0, 0, 1, 1 }, new[] { "level", "exp", "god_enable", "last_god", "last_chaos" }.Select(PlayerPrefs.GetInt));
	}

	[Fact]
	public void StatusBookOpensAndClosesOnTheNextPress()
	{
		GameMain game = Start("level=3 exp=40");
		Tap(GuiResources.icon_status);
		Assert.True(Drew("book") && !Drew("icon_status") && !game.running);
		Assert.Contains("label 120 400 400 80 Level 3 / Energy 40", GUI.drawn);
		// Any press closes the book, wherever it lands.
		Host.Tap(300, 300);
		Assert.True(Drew("icon_status") && game.running && game.book == null);
	}

	[Fact]
	public void AlbumOpensOnlyOnAJapaneseSystemAfterAllClears()
	{
		GameMain game = Start("level=12 last_god=1 last_chaos=1 last_alpaka=1");
		Tap(GuiResources.icon_album);
		Assert.True(game.album == null && !Drew("icon_album"));
		Application.systemLanguage = SystemLanguage.Japanese;
		Tap(GuiResources.icon_album);
		Assert.True(Drew("album") && !game.running);
		Host.Tap(300, 300);
		Assert.True(Drew("icon_album") && game.running && game.album == null);
	}

	[Fact]
	public void TweetPrintsTheText()
	{
		Start("level=4 exp=70");
		Tap(GuiResources.tweet);
		Assert.Contains("tweet Level 4 / Energy 70", printed.ToString());
	}

	[Fact]
	public void VolumeToggleIsSavedStopsTheBgmAndSilencesEffects()
	{
		GameMain game = Start();
		Tap(GuiResources.icon_volume);
		Assert.True(PlayerPrefs.GetInt("volume_off") == 1 && !game.bgm.audio.isPlaying);
		printed.GetStringBuilder().Clear();
		TapCreature("alpaka");
		// Empty output means the tap made no sound at all while the volume was off.
		Assert.Equal("", printed.ToString());
		Tap(GuiResources.icon_volume);
		Assert.True(PlayerPrefs.GetInt("volume_off") == 0 && game.bgm.audio.isPlaying);
	}

	[Fact]
	public void PlanetEightPlusShowsTheNextThresholdAndFeedsAlpakaMain()
	{
		Start("level=7 exp=300 level_8_plus=1");
		// With level_8_plus set at level 7, the energy number shows 360, and a creature named
		// "alpaka_main" can be fed.
		Assert.Contains("label 500 20 120 40 360", GUI.drawn);
		TapCreature("alpaka_main");
		Assert.Equal(301, Data.exp);
	}
}
