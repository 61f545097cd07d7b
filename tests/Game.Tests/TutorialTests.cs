// Tests: the tutorial: first launch plays Tut (markers, bugs, special, VictoryTut); then the map, level screen and shop show their first-visit steps once.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Host;

namespace Game.Tests
{
	public class TutorialTests
	{
		// As a player watching the screen: runs ahead of the nearest bug, turns to face it and lets it come into the gun's
		// column (LEFT/RIGHT held or released every 0.1 s); revives by video.
		static void Fight(Play p, Func<bool> done)
		{
			string held = null;
			// If done() is still false after the cap, the Assert after the loop fails the test.
			for (int i = 0; i < 900 && !done(); i++) {
				// While the revive board is open, the pass only taps the video button and waits 4
				// s, so any held key stays down.
				if (HostGame.Find("AskBoard") != null) { p.Run("tap BtVideo", "wait 4"); continue; }
				float hero = PlayerController.instance.transform.position.x, gun = PlayerController.instance.shootPoint.position.x;
				var bug = UnityEngine.Object.FindObjectsOfType<Enemy>().OrderBy(e => Mathf.Abs(e.transform.position.x - hero)).FirstOrDefault();
				// With no bug, way is -1 and ahead is 9. Otherwise way is the bug's travel
				// direction and ahead is how far the hero stands ahead of it along that direction:
				// a bug at x=0 moving right and a hero at 3 give way 1 and ahead 3.
				float way = bug == null || bug.rigid.velocity.x < 0 ? -1 : 1, ahead = bug == null ? 9 : (hero - bug.transform.position.x) * way;
				// Continuing that example with the gun at 3.5: lead is 3 - 0.5 = 2.5, and the gun
				// lies on the bug's travel side, so lead > 1.5 gives go = -1 (LeftArrow). With the
				// gun on the other side, go is way once lead is negative and 0 otherwise.
				float lead = ahead - Mathf.Abs(gun - hero), go = (gun - hero) * way > 0 ? (lead > 1.5f ? -way : way) : lead < 0 ? way : 0;
				string want = go < 0 ? "LeftArrow" : go > 0 ? "RightArrow" : null;
				// Keys are sent only when the wanted key changes, so a held key stays down across
				// passes.
				if (want != held) {
					if (held != null) p.Run("keyup " + held);
					if (want != null) p.Run("keydown " + want);
					held = want;
				}
				p.Run("wait 0.1");
			}
			// Releases the last key so later commands in the test start with no arrow held.
			if (held != null) p.Run("keyup " + held);
			Assert.True(done());
		}

		/// <summary>
		/// Marks the given flags and "firsttime" as set before boot, which skips the first-launch
		/// tutorial and lands on the map after BtStart.
		/// </summary>
		static Play Returning(params string[] flags)
		{
			var p = new Play();
			foreach (var f in flags.Concat(new[] { "firsttime" })) PlayerPrefs.SetInt(f, 1);
			p.Run("wait 3", "tap BtStart", "wait 2");
			return p;
		}

		[Fact]
		public void FirstLaunchPlaysTutorialMarkersBugsSpecialThenVictoryAndMap()
		{
			var p = new Play();
			// Three seconds covers the Splash load before the start button can be tapped.
			var shown = p.Run("wait 3", "tap BtStart", "wait 4", "show");
			Assert.StartsWith("scene Tut", shown);
			Assert.Contains("InGame/Stage: text \"Tutorial\"", shown);
			Assert.Equal(1, PlayerPrefs.GetInt("1_1"));
			Assert.Equal(0, PlayerPrefs.GetInt("3_6"));
			Assert.Contains("TalkDialog/Text: label \"Welcome, pilot! Hold LEFT to walk to the marker on your left.\"", shown);
			Assert.Contains("InGame/HintLeft: sprite arrow_left", shown);
			Assert.Contains("MarkerLeft: sprite marker", shown);
			Assert.DoesNotContain("MarkerRight", shown);
			Assert.DoesNotContain("enemy at", shown);
			// Releasing each arrow and waiting lets the dialog move to the next step before the
			// screen is read.
			shown = p.Run("keydown LeftArrow", "wait 2", "keyup LeftArrow", "wait 2", "show");
			Assert.Contains("label \"Good! Now hold RIGHT to walk to the marker on your right.\"", shown);
			Assert.Contains("MarkerRight: sprite marker", shown);
			Assert.DoesNotContain("MarkerLeft", shown);
			shown = p.Run("keydown RightArrow", "wait 3.5", "keyup RightArrow", "wait 3", "show");
			Assert.Contains("label \"Your gun fires up by itself. Walk under the bugs to shoot them!\"", shown);
			Assert.Contains("enemy at", shown);
			Assert.DoesNotContain("Marker", shown);
			Assert.DoesNotContain("HintLeft", shown);

			// Fights until the special-weapon hint appears; the later asserts expect time to be
			// frozen then (timeScale 0).
			Fight(p, () => HostGame.Find("SpecialTut") != null);
			shown = p.Run("wait 2", "show");
			Assert.StartsWith("scene Tut  timeScale 0", shown);
			Assert.Contains("InGame/SpecialTut: sprite hand", shown);
			Assert.Contains("label \"Your special weapon is charged. Tap it!\"", shown);
			// The trailing newline requires the Charge line to end right after the sprite name.
			Assert.Contains("BtSpecial/Charge: sprite special_bar\n", shown);
			shown = p.Run("tap BtSpecial", "show");
			Assert.DoesNotContain("SpecialTut", shown);
			Assert.Equal(1, PlayerController.instance.SpecialCount);

			Fight(p, () => HostGame.Find("VictoryTut") != null);
			shown = p.Run("wait 1", "show");
			// Only the label's start is matched, and the coin check allows at least 15000, since
			// fight pickups may add more.
			Assert.Contains("VictoryTut/Coins: label \"+15,0", shown);
			Assert.DoesNotContain("TalkDialog/Text", shown);
			Assert.True(PlayerPrefs.GetInt("Coin") >= 15000);
			Assert.Equal(1, PlayerPrefs.GetInt("unlockgunICE"));
			Assert.Equal(1, PlayerPrefs.GetInt("firsttime"));
			shown = p.Run("tap BtHome", "wait 3", "show");
			Assert.StartsWith("scene MapSelect", shown);
			Assert.Contains("TutorialMap/Box/Text: label \"Welcome, pilot!", shown);
			// Back on the map, the live sound manager must be the menu audio clone.
			Assert.Equal("AudioMenu(Clone)", SoundManager.Instance.name);
		}

		[Fact]
		public void DefeatInTutorialShowsTheUpgradeHand()
		{
			var p = new Play();
			// Calls the game-over handler directly, so defeat happens without any fighting.
			var shown = p.Run("wait 3", "tap BtStart", "wait 4", "tap GameManager OnGameOver", "wait 1", "show");
			Assert.Contains("GameOver/Hand: sprite hand", shown);
			Assert.StartsWith("scene Upgrade1", p.Run("tap BtHome", "tap BtUpgrade", "wait 4", "show"));
			Assert.True(TalkDialogShop.tutUpgrade);
		}

		[Fact]
		public void MapTutorialShowsOnceNotAfterRestart()
		{
			var p = Returning();
			var shown = p.Run("show");
			Assert.Contains("TutorialMap/Box/Text: label \"Welcome, pilot!", shown);
			Assert.DoesNotContain("BtShop", shown);
			// Two taps page the box forward twice, and the third tap below closes it.
			shown = p.Run("tap TutorialMap", "tap TutorialMap", "show");
			Assert.Contains("TutorialMap/Box/Text: label \"Spend your reward in the Shop, then start with World 1!\"", shown);
			shown = p.Run("tap TutorialMap", "show");
			Assert.DoesNotContain("TutorialMap", shown);
			Assert.Contains("Buttons/BtShop", shown);
			Assert.Equal(1, PlayerPrefs.GetInt("MapTut"));
			// Boot restarts the game with PlayerPrefs kept, so the saved "MapTut" flag must keep
			// the box away.
			p.Game.Boot();
			shown = p.Run("wait 3", "tap BtStart", "wait 2", "show");
			Assert.StartsWith("scene MapSelect", shown);
			Assert.DoesNotContain("TutorialMap", shown);
			Assert.Contains("Buttons/BtShop", shown);
		}

		[Fact]
		public void LevelScreenHintShowsOnce()
		{
			var p = Returning("MapTut");
			var shown = p.Run("tap World1/Content/BtPlay", "wait 3", "show");
			Assert.Contains("TalkDialog/Text: label \"Pick a stage to see its missions.\"", shown);
			Assert.Contains("MapDetail/Tut1: sprite hand", shown);
			shown = p.Run("tap Level1", "wait 3", "show");
			Assert.Contains("TalkDialog/Text: label \"Clear the main mission to open the next stage. Tap Play to start!\"", shown);
			Assert.DoesNotContain("Tut1", shown);
			// The dialog closes on its own within 4 s, with no tap.
			Assert.DoesNotContain("TalkDialog", p.Run("wait 4", "show"));
			Assert.Equal(1, PlayerPrefs.GetInt("TutDetail"));
			// Two Escapes back out to the map, then the world is opened again.
			shown = p.Run("key Escape", "key Escape", "wait 3", "tap World1/Content/BtPlay", "wait 2", "show");
			Assert.StartsWith("scene MapDetail", shown);
			Assert.DoesNotContain("TalkDialog", shown);
		}

		[Fact]
		public void ShopTutorialUnlocksTheLazerBeamWithTheRewardOnceThenMapHand()
		{
			var p = Returning("MapTut", "TutDetail");
			// Coins are set directly so the prices below give exact balances.
			PlayerPrefs.SetInt("Coin", 15000);
			var shown = p.Run("tap BtShop", "wait 4", "show");
			Assert.Contains("TalkDialogShop/Text: label \"Welcome to the shop!", shown);
			shown = p.Run("tap TalkDialogShop", "wait 3", "show");
			Assert.Contains("Text: label \"Spend your reward: tap the Lazer Beam and unlock it!\"", shown);
			Assert.Equal(0, PlayerPrefs.GetInt("unlockgunFIRE"));
			shown = p.Run("tap TalkDialogShop", "tap FIRE", "show");
			Assert.Contains("PopupGun/BtUnlock/Price: text \"10,000\"", shown);
			shown = p.Run("tap PopupGun/BtUnlock", "wait 3", "show");
			Assert.Contains("Text: label \"Great! Every gun can be made stronger.\"", shown);
			// Unlocking costs 10,000: 15000 - 10000 = 5000 left.
			Assert.Equal(5000, PlayerPrefs.GetInt("Coin"));
			Assert.Equal((int)GunData.TYPE.FIRE, PlayerPrefs.GetInt("GunIndex"));
			shown = p.Run("tap TalkDialogShop", "tap FIRE", "tap PopupGun/BtUpgrade", "tap TalkDialogShop", "wait 3", "show");
			Assert.Contains("Text: label \"Now tap Home and go back to the fight!\"", shown);
			// The first upgrade costs a further 2,500: 5000 - 2500 = 2500.
			Assert.Equal(2500, PlayerPrefs.GetInt("Coin"));
			Assert.Equal(1, PlayerPrefs.GetInt("UpgradeTimeFIRE"));
			Assert.Equal(1, PlayerPrefs.GetInt("IsTutShop"));
			shown = p.Run("tap BtHome", "wait 3", "show");
			Assert.Contains("Buttons/Tut1: sprite hand", shown);
			Assert.DoesNotContain("TutorialMap/Box", shown);
			// Tapping the map dismisses the hand and saves "MapTut1", so after the reboot below
			// neither the hand nor the shop dialog returns.
			Assert.DoesNotContain("Tut1", p.Run("tap TutorialMap", "show"));
			Assert.Equal(1, PlayerPrefs.GetInt("MapTut1"));
			p.Game.Boot();
			shown = p.Run("wait 3", "tap BtStart", "wait 2", "show");
			Assert.DoesNotContain("Tut1", shown);
			shown = p.Run("tap BtShop", "wait 4", "show");
			Assert.StartsWith("scene Upgrade1", shown);
			Assert.DoesNotContain("TalkDialogShop", shown);
		}
	}
}
