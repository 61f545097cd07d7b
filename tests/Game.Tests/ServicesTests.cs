// Tests: the game's services: rewarded videos, purchases, Facebook, the game server, backup, language, debug log.
using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ServicesTests : IDisposable
	{
		/// <summary>
		/// Captures console output, since the game prints its analytics and OpenURL lines there and
		/// the tests read them back.
		/// </summary>
		readonly StringWriter console = new StringWriter();
		readonly TextWriter was = Console.Out;
		public ServicesTests() { Console.SetOut(console); }
		/// <summary>
		/// Tests share one process, so this puts back the console and clears the static purchase
		/// switch, the client's purchase list and the environment variables some tests set.
		/// </summary>
		public void Dispose()
		{
			Console.SetOut(was);
			AndroidInAppPurchaseManager.TestPurchaseSucceeds = false;
			AndroidInAppPurchaseManager.Client.Inventory.Purchases.Clear();
			Environment.SetEnvironmentVariable("GAME_SERVER_SETTINGS", null);
			Environment.SetEnvironmentVariable("UNITY_LANGUAGE", null);
		}

		/// <summary>
		/// Loads the scene for the given world, level 1, in a new or given game; "Map" skips the
		/// start countdown and starts play at once, other scenes get one second to settle.
		/// </summary>
		static Play Scene(string name, int world = 0, Play p = null)
		{
			p = p ?? new Play();
			p.Run("frames 2");
			MapDetail.selectedMap = world; MapDetail.selectedLevel = 1;
			Engine.LoadScene(name);
			p.Run(name == "Map" ? new[] { "frames 1", "tap GameStart Deactive", "tap GameManager StartGame" } : new[] { "wait 1" });
			return p;
		}

		/// <summary>
		/// The game-server file named in Play's constructor, holding what the game posted.
		/// </summary>
		static string Saved(Play p) { return File.ReadAllText(Path.Combine(p.Folder, "GameServerData.json")); }

		[Fact]
		public void VideoContinuesAfterDeath()
		{
			var p = Scene("Map");
			p.Run("tap Hero SuddenDeath");
			Assert.Contains("AskBoard/Title: label \"Continue?\"", p.Run("wait 0.5", "show"));
			var after = p.Run("tap BtVideo", "wait 4", "show");
			Assert.DoesNotContain("AskBoard", after);
			Assert.DoesNotContain("GameOver", after);
			Assert.Contains("Hearts/Heart1: sprite heart", after);
		}

		[Fact]
		public void VideoDoublesVictoryCoins()
		{
			var p = Scene("Map");
			// 40 coins earned in the stage; the video on the victory board must add exactly 40
			// more to the saved total.
			CoinManager.instance.EarnedCoin = 40;
			// The eight-second wait lets the victory board finish before its video button is
			// tapped.
			p.Run("tap GameManager OnVictory", "wait 8");
			int before = ObscuredPrefs.GetInt("Coin", 0);
			p.Run("tap Victory/BtVideo", "wait 1");
			Assert.Equal(before + 40, ObscuredPrefs.GetInt("Coin", 0));
		}

		[Fact]
		public void PurchasesFailOrAreRefusedAndPayNothing()
		{
			var p = new Play();
			p.Run("frames 2");
			ObscuredPrefs.SetInt("IsTutShop", 1);
			ObscuredPrefs.SetInt("Crystal", 5);
			ShopController.startTab = "shop";
			Scene("Upgrade1", 0, p);
			// With billing unavailable these three fail; then a purchase is made to succeed, and
			// BIG_GEM logs it and then the "hack" failure, while the 5 gems stay.
			p.Run("tap SMALL_GEM", "tap FIRST_PURCHASE", "tap ADS");
			AndroidInAppPurchaseManager.TestPurchaseSucceeds = true;
			var shop = p.Run("tap BIG_GEM", "wait 1", "show");
			Assert.Contains("Wallet/Gems: text \"5\"", shop);
			Assert.DoesNotContain("Purchasing", shop);
			var log = console.ToString();
			Assert.Contains("[analytics] Purchase/Pay package fail/gems_100_Billing Unavailable", log);
			Assert.Contains("[analytics] Purchase/Pay package fail/first_pack_Billing Unavailable", log);
			Assert.Contains("[analytics] firebase purchased", log);
			Assert.Contains("[analytics] Purchase/Pay package fail/hack", log);
			Assert.DoesNotContain("backup", Saved(p));
			// After a restart nothing was paid: still 5 gems, no first pack and no coins.
			p.Game.Boot();
			p.Run("wait 3");
			Assert.Equal(5, ObscuredPrefs.GetInt("Crystal", 0));
			Assert.Equal(0, ObscuredPrefs.GetInt("first_pack", 0) + ObscuredPrefs.GetInt("Coin", 0));
		}

		[Fact]
		public void FacebookLoginShowsNameAndPays30GemsOnce()
		{
			var p = new Play();
			var menu = p.Run("wait 3", "tap BtFb", "wait 1", "show");
			Assert.Contains("Menu/InGame/Name: text \"Minh\"", menu);
			Assert.Contains("Menu/InGame/Avatar: rawimage", menu);
			Assert.DoesNotContain("BtFb", menu);
			Assert.Equal(30, ObscuredPrefs.GetInt("Crystal", 0));
			// Gems stay at 30, so the Facebook reward is paid once.
			p.Run("tap Menu OnFbClick", "wait 1");	// connecting again in the same run
			Assert.Equal(30, ObscuredPrefs.GetInt("Crystal", 0));
			Assert.Contains("\"facebook_id\":\"100001\",\"user_name\":\"Minh\"", Saved(p));
			// Restart: the name comes back from the saved login and no second reward is paid.
			p.Game.Boot();
			Assert.Contains("Menu/InGame/Name: text \"Minh\"", p.Run("wait 3", "show"));
			Assert.Equal(30, ObscuredPrefs.GetInt("Crystal", 0));
		}

		[Fact]
		public void MapLoginShowsOwnRowAndOnlineBoardFromPostedScores()
		{
			var p = Scene("MapDetail");
			Assert.Contains("Friends/BtLogin/Label: label \"Log in to see friends\"", p.Run("show"));
			// Posts a score of 1234 for world 0 level 1 before login; after login and a reload of
			// MapDetail it shows in the player's own row and on the board.
			DeviceStatistics.instance.PushStage(0, 1, 1234, 50, 7);
			var board = p.Run("tap BtLogin", "wait 1", "show");
			Assert.Contains("Friends/Me/Name: label \"Minh\"", board);
			Assert.DoesNotContain("BtLogin", board);
			// Logging in from the map pays the same 30 gems as the menu's Facebook button.
			Assert.Equal(30, ObscuredPrefs.GetInt("Crystal", 0));
			board = Scene("MapDetail", 0, p).Run("show");
			Assert.Contains("Friends/Me/Score: label \"1234\"", board);
			Assert.Contains("Grid/Row(Clone)/Name: label \"Minh\"", board);
			Assert.Contains("Grid/Row(Clone)/Score: label \"1234\"", board);
		}

		[Fact]
		public void StartReportsDeviceAndUpdateNoticeSlidesIn()
		{
			var settings = Path.Combine(Path.GetTempPath(), "game-tests-server-" + Guid.NewGuid().ToString("N") + ".json");
			// A settings file with a forced update notice; GAME_SERVER_SETTINGS points the game at
			// it before the game is created.
			File.WriteAllText(settings, "{\"update\":{\"title\":\"New version\",\"message\":\"Please update\",\"url\":\"http://example.com\",\"force\":true}}");
			Environment.SetEnvironmentVariable("GAME_SERVER_SETTINGS", settings);
			var p = new Play();
			var menu = p.Run("wait 3", "show");
			Assert.Contains("AskUpdate/Title: text \"New version\"", menu);
			Assert.Contains("AskUpdate/Message: text \"Please update\"", menu);
			// The device id reached the game-server file.
			Assert.Contains(DeviceStatistics.androidID, Saved(p));
			p.Run("tap BtUpdate");
			Assert.Contains("OpenURL: http://example.com", console.ToString());
		}

		[Fact]
		public void BackupKeepsProfileAndRestoreReadsIt()
		{
			var p = new Play();
			p.Run("wait 3", "tap BtFb", "wait 1");
			ObscuredPrefs.SetInt("Coin", 777);
			ObscuredPrefs.SetInt("logday", 4);
			DeviceStatistics.instance.BackUp();	// as ItemInapp does after a purchase (the check server refuses them all)
			p.Run("frames 1");
			// The backup XML is the "backup" string of the first object in the server file.
			var xml = System.Text.Json.JsonDocument.Parse(Saved(p)).RootElement.EnumerateObject().First().Value.GetProperty("backup").GetString();
			Assert.Contains("<coin>777</coin>", xml);
			Assert.Contains("<gem>30</gem>", xml);

			// A second game with its own empty folder, so 777 coins and 30 gems can only come from
			// the backup read into it.
			var fresh = new Play();
			fresh.Run("wait 3");
			// ReadData takes JSON, so the XML is first turned into the shape Json below builds.
			PlayerProfile.ReadData(SimpleJSON.JSON.Parse(Json(System.Xml.Linq.XElement.Parse(xml))));
			Assert.Equal(777, ObscuredPrefs.GetInt("Coin", 0));
			Assert.Equal(30, ObscuredPrefs.GetInt("Crystal", 0));
			// auto_login 1 comes back too, saved by the Facebook login before the backup.
			Assert.Equal(1, ObscuredPrefs.GetInt("auto_login", 0));
			Assert.Equal(4, ObscuredPrefs.GetInt("logday", 0));
		}

		// The JSON image of the backup XML as ReadData reads it: Player* rows always arrays, empty elements {}.
		static string Json(System.Xml.Linq.XElement e)
		{
			// A leaf with text becomes a JSON string, escaped by the serializer; a self-closing
			// leaf such as <gem/> becomes {}, while <gem></gem> is not empty in this sense and
			// becomes "".
			if (!e.HasElements) return e.IsEmpty ? "{}" : System.Text.Json.JsonSerializer.Serialize(e.Value);
			// Children are grouped by name; a group named Player… becomes an array of all its
			// members, any other group keeps only its first element. Example:
			// <r><PlayerA><x>1</x></PlayerA><coin>5</coin><coin>6</coin></r> gives
			// {"PlayerA":[{"x":"1"}],"coin":"5"}.
			var kids = e.Elements().GroupBy(k => k.Name.LocalName);
			return "{" + string.Join(",", kids.Select(g => "\"" + g.Key + "\":" + (g.Key.StartsWith("Player") ? "[" + string.Join(",", g.Select(Json)) + "]" : Json(g.First())))) + "}";
		}

		[Fact]
		public void TextsFollowSystemLanguage()
		{
			// Process-wide; Dispose clears it afterwards.
			Environment.SetEnvironmentVariable("UNITY_LANGUAGE", "Vietnamese");
			var p = Scene("MapDetail");
			Assert.Contains("Mission1: text \"Tiêu diệt toàn bộ kẻ địch\"", p.Run("tap Level1", "wait 1", "show"));
		}

		[Fact]
		public void DebugWindowTogglesLogLines()
		{
			var p = new Play();
			// BtLog opens the debug window, the Debug.Log line then shows on it, and a second tap
			// closes it.
			p.Run("wait 3", "tap BtLog");
			Debug.Log("hello log");
			Assert.Contains("Managers/Log: label \"hello log\"", p.Run("show"));
			Assert.DoesNotContain("Managers/Log", p.Run("tap BtLog", "show"));
		}
	}
}
