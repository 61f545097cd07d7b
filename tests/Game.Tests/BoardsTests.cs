// Tests: the world map's boards: daily spin, missions (with the stage banner), achievements, high scores, gem exchange, offers.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BoardsTests
	{
		// Plays stage 1-1, shoots one enemy down and wins; returns what the screen showed after the kill and on the result.
		static string Win(Play p)
		{
			p.Run("tap World1/Content/BtPlay", "wait 2", "tap Level1", "wait 1", "tap BtPlay", "wait 8");
			// Polls at most 40 times, 0.25 s apart, so up to 10 s beyond the first 8, until the
			// shown scene lists an object at Enemy/NORMAL for the next tap to reach.
			for (int i = 0; i < 40 && !p.Run("show").Contains("Enemy/NORMAL"); i++) p.Run("wait 0.25");
			return p.Run("tap Enemy/NORMAL GetDamage 99", "show", "tap GameManager OnVictory", "wait 4", "show");
		}

		[Fact]
		public void SpinPaysItsPrizeIntoTheWalletOncePerDay()
		{
			var p = Play.OnMap();
			var shown = p.Run("tap BtGacha", "wait 1", "tap BtStart", "wait 10", "show");
			// The wheel's first panel must hold nine prize slots, each with a gift_ sprite.
			Assert.Equal(9, Regex.Matches(shown, "DailySpin/Content1/[A-Z_0-9]+: sprite gift_").Count);
			// Group 1 is the prize kind and group 2 its amount with thousands commas, e.g. "Coins
			// + 1,000" gives Coins and 1,000.
			var prize = Regex.Match(shown, "Result: label \"(Coins|Gem) \\+ ([0-9,]+)").Groups;
			shown = p.Run("tap DailySpin/Content2/BtBack", "wait 3", "show");
			// The wallet label is Coins/Gem for a gem prize and Coins/Coin otherwise, and it must
			// read exactly the captured amount, so nothing else has reached that wallet.
			Assert.Contains("Coins/" + (prize[1].Value == "Gem" ? "Gem" : "Coin") + ": label \"" + prize[2].Value + "\"", shown);
			Assert.DoesNotContain("BtGacha/Time: label \"Free\"", shown);
			// After the day's spin a second tap must not reopen the wheel.
			Assert.DoesNotContain("DailySpin", p.Run("tap BtGacha", "wait 1", "show"));
		}

		[Fact]
		public void PlayFulfilsMissionsAndAchievementsEachClaimPaysOnce()
		{
			// Counters sit one step short, at 99 kills, 49 of 50 on the kill mission and 2 of 3
			// wins, so the single kill and single victory in Win reach 50/50 and 3/3 and raise
			// both Accomplished popups.
			var p = Play.OnMap("TotalKill", 99, "MissionStatusKILL", 1, "MissionCountKILL", 49, "MissionStatusWIN", 1, "MissionCountWIN", 2);
			var shown = Win(p);
			Assert.Contains("Popup/Text: label \"\"Bug Destroyer\"\\nAccomplished!\"", shown);
			Assert.Contains("Popup/Text: label \"\"Three Victories\"\\nAccomplished!\"", shown);
			shown = p.Run("wait 6", "tap BtHome", "wait 3", "tap BtMission", "wait 1", "show");
			Assert.Contains("BtMission/Noti/Count: label \"2\"", shown);
			Assert.Contains("ProgressTxt: label \"50/50\"", shown);
			Assert.Contains("ProgressTxt: label \"3/3\"", shown);
			// Two claim taps must leave 10 gems, two COMPLETED statuses and no BtClaim under any
			// one-character grid child (the regex dot matches one character).
			shown = p.Run("tap BtClaim", "tap BtClaim", "wait 2", "show");
			Assert.Contains("Coins/Gem: label \"10\"", shown);
			Assert.Equal(2, Regex.Matches(shown, "Status: label \"COMPLETED\"").Count);
			Assert.DoesNotMatch("MissionBoard/Bg/Grid/./BtClaim", shown);
			// The second KILL claim tap pays nothing: the wallet moves only from 10 to 15, and the
			// achievement has moved on to its 5000-enemy tier.
			shown = p.Run("tap BtCloseMissions", "tap BtAchievement", "wait 1", "tap KILL/BtClaim", "tap KILL/BtClaim", "wait 2", "show");
			Assert.Contains("Coins/Gem: label \"15\"", shown);
			Assert.Contains("KILL/Des: label \"Destroy 5000 enemies\"", shown);
			// The gem total is also saved under the Crystal preference.
			Assert.Equal(15, PlayerPrefs.GetInt("Crystal"));
		}

		[Fact]
		public void AchievementTiersByLoginDaysAndTheLastTierCompletes()
		{
			// Two login days with the last one today give 2/3 and no claim; SCORE starts at tier
			// level 2 with 60000 points already counted.
			var p = Play.OnMap("logday", 2, "lastLog", Constant.DtToString(DateTime.Now), "AchiLevelSCORE", 2, "TotalScore", 60000);
			var shown = p.Run("tap BtAchievement", "wait 1", "show");
			Assert.Contains("LOGIN/ProgressTxt: label \"2/3\"", shown);
			Assert.DoesNotContain("LOGIN/BtClaim", shown);
			// A new day's network time, arriving while the board is open, counts the third day and offers the claim.
			Play.Save("lastLog", Constant.DtToString(DateTime.Now.AddDays(-1)));
			NetWorkControl.instance.StartCoroutine("GetTime");
			shown = p.Run("frames 1", "show");
			Assert.Contains("LOGIN/ProgressTxt: label \"3/3\"", shown);
			Assert.Contains("LOGIN/BtClaim", shown);
			Assert.Contains("SCORE/Reward: label \"20\"", shown);
			shown = p.Run("tap LOGIN/BtClaim", "tap SCORE/BtClaim", "wait 2", "show");
			// With no gems seeded, 70 is the SCORE reward of 20 plus 50 from the LOGIN claim.
			Assert.Contains("Coins/Gem: label \"70\"", shown);
			Assert.Contains("LOGIN/Des: label \"Play on 10 days\"", shown);
			Assert.Contains("SCORE/Status: label \"COMPLETED\"", shown);
			Assert.DoesNotContain("SCORE/BtClaim", shown);
		}

		[Fact]
		public void WinShowsHighScoreOnLevelScreenAndServerBoard()
		{
			var p = Play.OnMap();
			// The rival's 99999 on stage "1.1" is what puts the player's row at the expected rank
			// 2.
			File.WriteAllText(Path.Combine(p.Folder, "GameServerData.json"), "{\"rival\":{\"user_name\":\"Lan\",\"stages\":{\"1.1\":{\"high_score\":99999}}}}");
			Win(p);
			p.Run("wait 6");
			var score = PlayerPrefs.GetInt("HighScore0_1");
			Assert.True(score > 0);
			var shown = p.Run("tap BtNext", "wait 3", "tap Level1", "wait 2", "show");
			// The level screen formats the score with N0 (12345 shows as 12,345), while the board
			// row below shows the bare number.
			Assert.Contains("Content/HighScore: text \"" + score.ToString("N0") + "\"", shown);
			Assert.Contains("Grid/Row(Clone)/Name: label \"Lan\"", shown);
			Assert.Contains("Grid/Row(Clone)/Rank: label \"2\"", shown);
			Assert.Contains("Grid/Row(Clone)/Score: label \"" + score + "\"", shown);
			// Stage 1-2 has no rival entry, so 99999 must not appear on its board.
			Assert.DoesNotContain("Score: label \"99999\"", p.Run("tap Level2", "wait 1", "show"));
		}

		[Fact]
		public void FriendsBoardRanksFacebookFriendsByStars()
		{
			// With auto_login and 5 stars (3 + 2), the friends board lists rows named 079, 093 and
			// 095, ranked 1. to 3. in that order.
			var shown = Play.OnMap("auto_login", 1, "Stars0_1", 3, "Stars0_2", 2).Run("tap BtHighScore", "wait 1", "show");
			Assert.Contains("Grid/079/Rank: label \"1.\"", shown);
			Assert.Contains("Grid/079/Name: label \"Lan\"", shown);
			Assert.Contains("Grid/093/Rank: label \"2.\"", shown);
			Assert.Contains("Grid/095/Name: label \"Minh\"", shown);
			Assert.Contains("Grid/095/Rank: label \"3.\"", shown);
		}

		[Fact]
		public void ExchangeTakes100GemsFor50000CoinsAndRefusesWithout()
		{
			var p = Play.OnMap("Crystal", 150);
			// 150 gems cover one exchange: 100 go for 50,000 coins, leaving 50.
			var shown = p.Run("tap BtExchange", "tap AskCoinExchange/BtOk", "wait 3", "show");
			Assert.Contains("Coins/Coin: label \"50,000\"", shown);
			Assert.Contains("Coins/Gem: label \"50\"", shown);
			// With 50 gems left the confirmation board must not open again, and both saved
			// balances stay as after the first exchange.
			shown = p.Run("tap BtExchange", "show");
			Assert.DoesNotContain("AskCoinExchange", shown);
			Assert.Equal(50000, PlayerPrefs.GetInt("Coin"));
			Assert.Equal(50, PlayerPrefs.GetInt("Crystal"));
		}

		[Fact]
		public void OffersShowOnlyPacksNotBought()
		{
			// Level0_6 alone offers the first pack; once first_pack is bought the Special or Crazy
			// pack shows instead; and with crazy_pack bought as well, no offer shows at all.
			Assert.Contains("SmartVoucher/FirstPack/Text", Play.OnMap("Level0_6", 1).Run("show"));
			var shown = Play.OnMap("Level0_6", 1, "Level1_8", 1, "first_pack", 1).Run("show");
			Assert.Matches("SmartVoucher/(Special|Crazy)Pack/Text", shown);
			Assert.DoesNotContain("FirstPack", shown);
			Assert.DoesNotContain("SmartVoucher/", Play.OnMap("Level0_6", 1, "Level1_8", 1, "first_pack", 1, "crazy_pack", 1).Run("show"));
		}
	}
}
