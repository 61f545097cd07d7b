// Tests: from the home screen to a stage: start, loading curtain and music, world map, stage info, stamina, back keys, about, clear.
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MapTests
	{
		/// <summary>
		/// Joins the sound manager's object name and its clip name, e.g. "AudioMenu(Clone)
		/// music_menu".
		/// </summary>
		static string Music() { return SoundManager.Instance.name + " " + SoundManager.Instance.GetComponent<AudioSource>().clip.name; }

		[Fact]
		public void StartGoesToTutorialFirstThenToWorldMap()
		{
			var p = new Play();
			p.Run("wait 3", "tap BtStart", "wait 2");
			// Without the firsttime preference, Start heads for the Tut scene.
			Assert.Equal("Tut", LoadingController.targetScene);
			p = new Play();
			// With firsttime and MapTut saved, Start skips the tutorial: the loading tip still
			// shows at 0.7 s, and the world map is up by 2 s.
			Play.Save("firsttime", 1, "MapTut", 1);
			Assert.Contains("Loading/Tip", p.Run("wait 3", "tap BtStart", "wait 0.7", "show"));
			var shown = p.Run("wait 1.3", "show");
			Assert.StartsWith("scene MapSelect", shown);
			for (int i = 1; i <= 4; i++) Assert.Contains("World" + i + "/Name: label \"World " + i + "\"", shown);
			// The fifth world's label is matched exactly as the game spells it.
			Assert.Contains("World5/Name: label \"Comming soon\"", shown);
			Assert.Contains("World1/Stars: label \"0/30\"", shown);
			Assert.Contains("World2/Lock/Require: label \"*Need 15 stars and clear previous world to unlock.\"", shown);
			Assert.Contains("World1/Content/BtPlay", shown);
			Assert.Equal("AudioMenu(Clone) music_menu", Music());
		}

		[Fact]
		public void MapTutorialThenWorldsUnlockByStarsAndSwipe()
		{
			// Five stages at 3 stars give 15, the count World2's lock asks for, while World3 stays
			// locked.
			var p = Play.OnMap("MapTut", 0, "Stars0_1", 3, "Stars0_2", 3, "Stars0_3", 3, "Stars0_4", 3, "Stars0_8", 3);
			Assert.Contains("TutorialMap/Box/Text: label \"Welcome", p.Run("show"));
			// Three taps walk through the map tutorial, after which MapTut must be saved as 1.
			var shown = p.Run("tap TutorialMap", "tap TutorialMap", "tap TutorialMap", "wait 1", "show");
			Assert.Equal(1, PlayerPrefs.GetInt("MapTut"));
			Assert.Contains("TotalStars: label \"15\"", shown);
			Assert.Contains("World1/Stars: label \"15/30\"", shown);
			Assert.DoesNotContain("World2/Lock", shown);
			Assert.Contains("World3/Lock", shown);
			// Map1 must be saved as 1 once World2's lock is gone.
			Assert.Equal(1, PlayerPrefs.GetInt("Map1"));
			shown = p.Run("swipe left", "wait 1", "show");
			Assert.Contains("World2/Content/BtPlay", shown);
			Assert.DoesNotContain("World1/Content", shown);
			// World3 is locked, so its icon opens the frame without a play button, and the scene
			// stays MapSelect.
			shown = p.Run("tap BtRight", "wait 1", "tap World3/Icon", "wait 1", "show");
			Assert.Contains("World3/Content/Frame", shown);
			Assert.DoesNotContain("World3/Content/BtPlay", shown);
			Assert.StartsWith("scene MapSelect", shown);
			shown = p.Run("swipe right", "wait 1", "tap World2/Icon", "wait 2", "show");
			Assert.Contains("WorldName: label \"World 02\"", shown);
			// World 02 is saved as SelectedMap 1, so the saved index counts from 0.
			Assert.Equal(1, PlayerPrefs.GetInt("SelectedMap"));
		}

		[Fact]
		public void StageInfoShowsStarsMissionsAndRecords()
		{
			// Stage 2 is unlocked with 2 stars and saved records, and TutDetail 0 brings up the
			// stage-picking dialog.
			var p = Play.OnMap("TutDetail", 0, "Level0_2", 1, "Stars0_2", 2, "HighScore0_2", 12345, "HighestCombo0_2", 17, "TimeClear0_2", 75, "FirstReward0_2", 1);
			var shown = p.Run("tap World1/Content/BtPlay", "wait 2", "show");
			Assert.Contains("WorldName: label \"World 01\"", shown);
			Assert.Contains("TalkDialog/Text: label \"Pick a stage", shown);
			Assert.Contains("Level2: on", shown);
			Assert.Contains("Level3/Bg: sprite lockstage", shown);
			Assert.Contains("Level2/Stars/Star2: sprite star", shown);
			Assert.DoesNotContain("Level2/Stars/Star3", shown);
			shown = p.Run("tap Level2", "wait 1", "show");
			Assert.Contains("StageName: text \"Stage 1-2\"", shown);
			Assert.Contains("Star2: image star_on", shown);
			Assert.Contains("Star3: image star_off", shown);
			Assert.Contains("Mission1: text \"Destroy all enemies\"", shown);
			Assert.Contains("Mission2: text \"Collect ", shown);
			Assert.Contains("Mission2Done: sprite tick", shown);
			Assert.DoesNotContain("Mission3Done", shown);
			Assert.Contains("HighScore: text \"12,345\"", shown);
			Assert.Contains("HighCombo: text \"Highest Combo: 17\"", shown);
			// 75 seconds shows as 01:15.
			Assert.Contains("ClearTime: text \"Clear Time: 01:15\"", shown);
			Assert.Contains("FirstReward: text \"First victory: ", shown);
			Assert.Contains("FirstRewardDone: sprite tick", shown);
			Assert.Contains("TalkDialog/Text: label \"Clear the main mission", p.Run("wait 3", "show"));
			// The first Escape closes the stage panel, and the second leaves for MapSelect.
			Assert.DoesNotContain("StageName", p.Run("key Escape", "wait 1", "show"));
			Assert.StartsWith("scene MapSelect", p.Run("key Escape", "wait 2", "show"));
		}

		[Fact]
		public void PlaySpendsStaminaLoadsStageWithItsMusicAndProgressSurvivesRestart()
		{
			var p = Play.OnMap("Level0_2", 1);
			// The run prints nothing for these steps, which Assert.Empty checks on the returned
			// text.
			Assert.Empty(p.Run("tap World1/Content/BtPlay", "wait 1", "tap Level1", "wait 1", "tap BtPlay", "wait 3"));
			Assert.StartsWith("scene Map ", p.Run("show"));
			// Starting the stage leaves 7 stamina, the 7/8 shown after the restart below.
			Assert.Equal(7, PlayerPrefs.GetInt("STAMINA"));
			Assert.Equal("AudioPlay1(Clone) music_play1", Music());
			// Boot restarts the game on the same saved data, so stamina, its timer and the
			// unlocked Level2 must all read back.
			p.Game.Boot();
			var shown = p.Run("wait 3", "tap BtStart", "wait 2", "show");
			Assert.Contains("Stamina/Count: label \"7/8\"", shown);
			// A spent point starts a refill countdown whose label begins with 07:.
			Assert.Contains("Stamina/Time: label \"07:", shown);
			Assert.Contains("Level2: on", p.Run("tap World1/Content/BtPlay", "wait 2", "show"));
		}

		[Fact]
		public void WithoutStaminaPopupOffersGemOrVideo()
		{
			// One gem pays for the play in place of stamina, and that gem is spent.
			var p = Play.OnMap("STAMINA", 0, "Crystal", 1);
			var shown = p.Run("tap World1/Content/BtPlay", "wait 2", "tap Level1", "wait 1", "tap BtPlay", "show");
			Assert.Contains("PopupStamina/BtGem/Label: label \"Play for 1 gem\"", shown);
			Assert.Contains("PopupStamina/BtWatch/Label: label \"Watch a video\"", shown);
			Assert.StartsWith("scene Map ", p.Run("tap BtGem", "wait 3", "show"));
			Assert.Equal(0, PlayerPrefs.GetInt("Crystal"));
			// Without gems, BtGem leaves the player on MapDetail, while BtWatch starts the stage
			// and stamina stays 0.
			p = Play.OnMap("STAMINA", 0);
			p.Run("tap World1/Content/BtPlay", "wait 2", "tap Level1", "wait 1", "tap BtPlay", "tap BtGem");
			Assert.StartsWith("scene MapDetail", p.Run("wait 3", "show"));
			Assert.StartsWith("scene Map ", p.Run("tap BtWatch", "wait 3", "show"));
			Assert.Equal(0, PlayerPrefs.GetInt("STAMINA"));
		}

		[Fact]
		public void StaminaRefillsOverTimeAndExtraSlotCostsGems()
		{
			// Twenty minutes since StatinaTime (the key as spelled in the game) add 2 points to
			// the saved 2, giving 4/8.
			var p = Play.OnMap("STAMINA", 2, "StatinaTime", DateTime.Now.AddMinutes(-20).ToString(), "Crystal", 150);
			var shown = p.Run("show");
			Assert.Contains("Stamina/Count: label \"4/8\"", shown);
			Assert.Contains("Stamina/Time: label \"0", shown);
			Assert.Equal(4, PlayerPrefs.GetInt("STAMINA"));
			Assert.Contains("BtPaySlot", p.Run("tap BtExtraSlot", "wait 1", "show"));
			// The extra slot costs 100 of the 150 gems, raises the cap to 9 and fills it, and
			// saves StaminaBonus as 1.
			shown = p.Run("tap BtPaySlot", "wait 2", "show");
			Assert.Contains("Stamina/Count: label \"9/9\"", shown);
			Assert.Contains("Coins/Gem: label \"50\"", shown);
			Assert.DoesNotContain("BtPaySlot", shown);
			Assert.Equal(1, PlayerPrefs.GetInt("StaminaBonus"));
			// With only 50 gems left, the second purchase is refused with the Not Enough Gem
			// popup.
			Assert.Contains("PopupEnough/Title: label \"Not Enough Gem\"", p.Run("tap BtExtraSlot", "tap BtPaySlot", "wait 1", "show"));
			// The next screen reads the refill and the slot back.
			Assert.Contains("Stamina/Count: label \"9/9\"", p.Run("tap World1/Content/BtPlay", "wait 2", "show"));
		}

		[Fact]
		public void BackAndEscapeLeaveScreensThenQuit()
		{
			var p = Play.OnMap();
			Assert.StartsWith("scene MapSelect", p.Run("tap World1/Content/BtPlay", "wait 2", "tap BtBack", "wait 2", "show"));
			Assert.StartsWith("scene Menu", p.Run("key Escape", "wait 1", "show"));
			Assert.StartsWith("scene MapSelect", p.Run("wait 2", "tap BtStart", "wait 2", "show"));
			Assert.StartsWith("scene Menu", p.Run("tap BtBack", "wait 1", "show"));
			// On the menu the first Escape only warns, and the second ends the run with the quit
			// line.
			Assert.Contains("BackView/Message: label \"Press back again to quit\"", p.Run("key Escape", "show"));
			Assert.EndsWith("the game quit (Application.Quit)", p.Run("key Escape"));
		}

		[Fact]
		public void AboutPanelAndClearSavedData()
		{
			var p = new Play();
			Play.Save("firsttime", 1, "Coin", 500);
			Assert.Contains("About/BtAboutBack", p.Run("wait 3", "tap BtAbout", "wait 1", "show"));
			Assert.DoesNotContain("About/BtAboutBack", p.Run("tap BtAboutBack", "wait 1", "show"));
			p.Run("tap BtClear");
			// BtClear empties the prefs file, so Start goes back to the tutorial.
			Assert.Equal("", File.ReadAllText(Engine.PrefsPath));
			p.Run("tap BtStart", "wait 2");
			Assert.Equal("Tut", LoadingController.targetScene);
		}
	}
}
