// Tests: the shop (Upgrade1) opened from the map: heroes, guns, abilities, store, not-enough board, tabs and exits,
// its first-visit tutorials, and the older upgrade screen with its firing preview.
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ShopTests
	{
		// A player past the map tutorials (and, unless shopTut, the shop's) with these saved values, in the shop opened
		// from the world map.
		static Play Shop(bool shopTut, params object[] prefs)
		{
			var p = new Play();
			Play.Save("firsttime", 1, "MapTut", 1, "MapTut1", 1, "IsTutShop", shopTut ? 0 : 1, "IsTutShop1", 1);
			Play.Save(prefs);
			p.Run("wait 3", "tap BtStart", "wait 2", "tap BtShop", "wait 4");
			return p;
		}

		/// <summary>
		/// Counts regex matches over the whole screen text, such as the filled blocks of a bar.
		/// </summary>
		static int Count(string shown, string pattern) { return Regex.Matches(shown, pattern).Count; }

		[Fact]
		public void GunUnlockSpendsItsCostUpgradesAndTooDearShowsNotEnoughThenStore()
		{
			// 20,000 coins pay the 15,000 rocket and leave 5,000; its first upgrade costs 1,500
			// and leaves 3,500, too little for POISON.
			var p = Shop(false, "Coin", 20000);
			var shown = p.Run("tap TabGun", "wait 1", "tap ROCKET", "show");
			Assert.Contains("PopupGun/BtUnlock/Price: text \"15,000\"", shown);
			shown = p.Run("tap PopupGun/BtUnlock", "wait 3", "show");
			Assert.Contains("Wallet/Coins: text \"5,000\"", shown);
			// Unlocking also selects the gun: GunIndex is saved as ROCKET.
			Assert.Contains("ROCKET/BtSelected", shown);
			Assert.DoesNotContain("ROCKET/BtLock", shown);
			Assert.Equal(1, PlayerPrefs.GetInt("unlockgunROCKET"));
			Assert.Equal((int)GunData.TYPE.ROCKET, PlayerPrefs.GetInt("GunIndex"));

			shown = p.Run("tap ROCKET", "show");
			// The damage bar has 3 filled blocks at level 1 and 4 after the upgrade.
			Assert.Equal(3, Count(shown, @"PopupGun/Damage/Block\d+/On"));
			shown = p.Run("tap PopupGun/BtUpgrade", "wait 3", "show");
			Assert.Contains("Coins: text \"3,500\"", shown);
			Assert.Contains("ROCKET/Name: text \"Fusion\\nCanon\\nLv.2\"", shown);
			Assert.Equal(4, Count(shown, @"PopupGun/Damage/Block\d+/On"));
			Assert.Equal(1, PlayerPrefs.GetInt("UpgradeTimeROCKET"));

			// With 3,500 coins POISON's unlock button is the disabled one; tapping it opens the
			// not-enough board and spends nothing.
			shown = p.Run("tap PopupGun/BtBack", "tap POISON", "tap PopupGun/BtUnlock", "tap PopupGun/BtUnlockDis", "wait 1", "show");
			Assert.Contains("NotEnough/Title: label \"Not Enough\"", shown);
			Assert.Equal(3500, PlayerPrefs.GetInt("Coin"));
			Assert.Equal(0, PlayerPrefs.GetInt("unlockgunPOISON"));
			// The board's pay button opens the store tab in the same scene and closes both the
			// board and the gun popup.
			shown = p.Run("tap NotEnough/BtPay", "wait 1", "show");
			Assert.Contains("TabShop: sprite TabShop; on", shown);
			Assert.Contains("ShopView/SMALL_GEM", shown);
			Assert.DoesNotContain("NotEnough", shown);
			Assert.DoesNotContain("PopupGun", shown);
		}

		[Fact]
		public void HeroUpgradeRaisesBarsGemHeroUnlocksAndSelectGoesToTheNextStage()
		{
			// unlockgunICE is saved so ICE can be selected later without buying it.
			var p = Shop(false, "Coin", 20000, "Crystal", 150, "unlockgunICE", 1);
			var shown = p.Run("tap DEFAULT", "show");
			Assert.Equal(3, Count(shown, @"Speed/Block\d+/On"));
			Assert.Equal(1, Count(shown, @"FireRate/Block\d+/On"));
			Assert.Contains("PopupCharacter/BtUpgrade/Price: text \"500\"", shown);
			// DEFAULT's upgrade costs 500: 20,000 becomes 19,500, speed goes from 3 to 4 blocks
			// and fire rate from 1 to 2.
			shown = p.Run("tap PopupCharacter/BtUpgrade", "wait 3", "show");
			Assert.Equal(4, Count(shown, @"Speed/Block\d+/On"));
			Assert.Equal(2, Count(shown, @"FireRate/Block\d+/On"));
			Assert.Contains("Coins: text \"19,500\"", shown);
			Assert.Contains("DEFAULT/Name: text \"Zet-man\\nLv.2\"", shown);

			shown = p.Run("tap PopupCharacter/BtBack", "tap RAMBO", "show");
			Assert.Contains("PopupCharacter/BtUnlock/Currency: image gem", shown);
			Assert.Contains("PopupCharacter/BtUnlock/Price: text \"100\"", shown);
			// RAMBO is paid in gems: 150 less 100 leaves 50, and the coins stay at 19,500.
			shown = p.Run("tap PopupCharacter/BtUnlock", "wait 3", "show");
			Assert.Contains("Gems: text \"50\"", shown);
			Assert.Contains("RAMBO/BtSelected", shown);
			Assert.Equal(1, PlayerPrefs.GetInt("unlockcharRAMBO"));
			Assert.Equal(20000 - 500, PlayerPrefs.GetInt("Coin"));
			p.Run("tap TabGun", "wait 1", "tap ICE/BtSelect");

			// Home from a shop opened on the world map leads back to MapSelect.
			Assert.StartsWith("scene MapSelect", p.Run("tap BtHome", "wait 3", "show"));
			MapDetail.selectedMap = 0;
			MapDetail.selectedLevel = 1;
			// Loaded straight, the stage shows the chosen hero holding the chosen gun.
			Engine.LoadScene("Map");
			Assert.Contains("Hero/RAMBO/Hand/Gun: sprite gun_ICE", p.Run("frames 2", "show"));
		}

		[Fact]
		public void AbilityBuyThenUpgradeAtItsPriceUntilTheWalletIsShort()
		{
			var p = Shop(false, "Coin", 7000);
			// LUCK is not owned yet, so the popup's button reads Unlock at 5,000.
			var shown = p.Run("tap TabAbility", "wait 1", "tap LUCK/BtBuy", "show");
			Assert.Contains("PopupAbility/BtUpgrade/Text: text \"Unlock\"", shown);
			Assert.Contains("PopupAbility/BtUpgrade/Price: text \"5,000\"", shown);
			// Two taps: 7,000 less the 5,000 unlock leaves 2,000, less the 1,000 upgrade to level
			// 2 leaves 1,000.
			shown = p.Run("tap PopupAbility/BtUpgrade", "tap PopupAbility/BtUpgrade", "wait 3", "show");
			Assert.Contains("Coins: text \"1,000\"", shown);
			Assert.Contains("LUCK/Status: text \"Active\"", shown);
			Assert.Contains("LUCK/Name: text \"Luck\\nLv.2\"", shown);
			// The disabled button shows, and the tap after it changes neither the level nor the
			// coins.
			Assert.Contains("PopupAbility/BtUpgradeDis", shown);
			Assert.Equal(2, Count(shown, @"PopupAbility/Level/Block\d+/On"));
			p.Run("tap PopupAbility/BtUpgrade");
			Assert.Equal(2, AbilityItem.GetAbility(AbilityItem.ABILITY_TYPE.LUCK));
			Assert.Equal(1000, PlayerPrefs.GetInt("Coin"));
		}

		[Fact]
		public void StoreTradesGemsForCoinsRefusesWithoutGemsAndPacksNeedBilling()
		{
			var p = Shop(false, "Coin", 100, "Crystal", 150);
			// COIN_EXCHANGE asks first; only the board's OK makes the trade.
			var shown = p.Run("tap TabShop", "wait 1", "tap COIN_EXCHANGE", "show");
			Assert.Contains("AskCoinExchange/Message", shown);
			// One trade takes 100 gems for 50,000 coins: 150 gems become 50 and 100 coins become
			// 50,100.
			shown = p.Run("tap AskCoinExchange/BtOk", "wait 3", "show");
			Assert.Contains("Coins: text \"50,100\"", shown);
			Assert.Contains("Gems: text \"50\"", shown);
			Assert.DoesNotContain("AskCoinExchange", shown);
			// With 50 gems left the exchange opens the not-enough board instead of asking.
			shown = p.Run("tap COIN_EXCHANGE", "show");
			Assert.Contains("NotEnough/Title", shown);
			Assert.DoesNotContain("AskCoinExchange", shown);
			// Without billing, SMALL_GEM pays nothing and leaves no Purchasing screen: gems remain
			// 50.
			p.Run("tap NotEnough/BtCancel", "tap SMALL_GEM", "wait 1");
			Assert.Equal(50, PlayerPrefs.GetInt("Crystal"));
			Assert.DoesNotContain("Purchasing", p.Run("show"));
		}

		[Fact]
		public void TabsSwapViewsAndTheShopReturnsWhereItWasOpened()
		{
			var p = Shop(false);
			// Only the chosen tab's view is shown; the hero view is not.
			var shown = p.Run("tap TabAbility", "wait 1", "show");
			Assert.Contains("TabHero: sprite TabHero; off", shown);
			Assert.Contains("TabAbility: sprite TabAbility; on", shown);
			Assert.Contains("AbilityView/LUCK", shown);
			Assert.DoesNotContain("HeroView", shown);
			// Back to the world map, into world 1's first level, and to the shop through
			// MapDetail's gun button, which opens the shop on its gun tab.
			p.Run("tap BtHome", "wait 3", "tap World1/Content/BtPlay", "wait 2", "tap Level1", "wait 1", "tap BtGun", "wait 3");
			shown = p.Run("show");
			Assert.StartsWith("scene Upgrade1", shown);
			Assert.Contains("TabGun: sprite TabGun; on", shown);
			Assert.Contains("GunView/ICE", shown);
			// The first Escape only closes the gun popup; the second leaves the shop for
			// MapDetail, where it was opened.
			shown = p.Run("tap ICE", "key Escape", "show");
			Assert.StartsWith("scene Upgrade1", shown);
			Assert.DoesNotContain("PopupGun", shown);
			Assert.StartsWith("scene MapDetail", p.Run("key Escape", "wait 3", "show"));
		}

		[Fact]
		public void FirstVisitForcesTheGunTabAndRefusesTabsAndHomeWhileTheDialogPlays()
		{
			// shopTut true leaves IsTutShop at 0, so the first-visit dialog plays.
			var p = Shop(true, "Coin", 15000);
			// Tab, home and Escape are all refused while the dialog plays: the shop stays on the
			// gun tab and the tutorial is not marked done.
			var shown = p.Run("tap TabHero", "wait 1", "tap BtHome", "key Escape", "wait 3", "show");
			Assert.StartsWith("scene Upgrade1", shown);
			Assert.Contains("TalkDialogShop", shown);
			Assert.Contains("GunView/FIRE", shown);
			Assert.DoesNotContain("HeroView", shown);
			Assert.Equal(0, PlayerPrefs.GetInt("IsTutShop"));
		}

		[Fact]
		public void HeroTutorialAfterAFirstDefeatUpgradesTheDefaultHeroFree()
		{
			var p = new Play();
			Play.Save("firsttime", 1, "MapTut", 1, "MapTut1", 1, "IsTutShop", 1);
			// A static flag, so it outlives a test unless cleared; the end of the tutorial clears
			// it.
			TalkDialogShop.tutUpgrade = true;
			p.Run("wait 3", "tap BtStart", "wait 2", "tap BtShop", "wait 4");
			Assert.Contains("Text: label \"Let's make your hero stronger too.\"", p.Run("show"));
			// The first tap moves the dialog on; RAMBO's tap opens no unlock popup, and DEFAULT's
			// popup offers its upgrade for 0.
			var shown = p.Run("tap TalkDialogShop", "tap RAMBO", "tap DEFAULT", "wait 2", "show");
			Assert.DoesNotContain("PopupCharacter/BtUnlock", shown);
			Assert.Contains("PopupCharacter/BtUpgrade/Price: text \"0\"", shown);
			// No coins were saved, so the free upgrade leaves 0 and still counts as upgrade 1.
			p.Run("tap PopupCharacter/BtUpgrade", "tap TalkDialogShop", "wait 1");
			Assert.Equal(1, PlayerPrefs.GetInt("UpgradeTimeDEFAULT"));
			Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
			Assert.Equal(1, PlayerPrefs.GetInt("IsTutShop1"));
			Assert.False(TalkDialogShop.tutUpgrade);
		}

		[Fact]
		public void OlderUpgradeScreenChoosesUnlocksUpgradesAndFiresThePreview()
		{
			var p = new Play();
			// 1,700 coins pay IRON's unlock and upgrade, ICE's first upgrade and LUCK's, leaving
			// nothing.
			Play.Save("Coin", 1700, "unlockgunICE", 1);
			p.Run("wait 3");
			Engine.LoadScene("Upgrade");
			var shown = p.Run("frames 2", "tap IRON", "show");
			Assert.Contains("HeroDetail/BtUnlock", shown);
			// "Not Avaiable" is the label exactly as the screen writes it.
			Assert.Contains("IRON/Upgrade: label \"Not Avaiable\"", shown);
			shown = p.Run("tap HeroDetail/BtUnlock", "tap HeroDetail/BtUpgrade", "show");
			Assert.Equal(1, PlayerPrefs.GetInt("unlockcharIRON"));
			Assert.Equal((int)PlayerData.TYPE.IRON, PlayerPrefs.GetInt("HeroIndex"));
			Assert.Equal(1, PlayerPrefs.GetInt("UpgradeTimeIRON"));
			Assert.Contains("IRON/Upgrade: label \"Upgrade: 1\"", shown);
			// After the upgrade the fire-rate bar shows two bars.
			Assert.Equal(2, Count(shown, "HeroDetail/FireRate/Bar"));

			// After its first upgrade, ICE's next one is priced 400.
			Assert.Contains("GunDetail/Price: label \"400\"", p.Run("tap TabWeapon", "tap ICE", "tap GunDetail/BtUpgrade", "show"));
			shown = p.Run("tap TabAbility", "tap LUCK/BtUpgrade", "wait 2", "show");
			Assert.Equal(1, PlayerPrefs.GetInt("UpgradeTimeICE"));
			Assert.Equal((int)GunData.TYPE.ICE, PlayerPrefs.GetInt("GunIndex"));
			Assert.Equal(1, PlayerPrefs.GetInt("upgradeLUCK"));
			Assert.Contains("Wallet/Coins: label \"0\"", shown);
			// Nine more upgrades (200 + 200 a count each) reach the tenth, where Max replaces Upgrade.
			CoinManager.instance.TotalCoin = 10800;
			// Nine upgrades from count 1 cost 400, 600, and so on up to 2,000, adding up to
			// 10,800; the total is set straight in CoinManager.
			p.Run("tap TabWeapon", "tap ICE");
			// Run drops empty output, so Assert.Empty checks that each tap prints nothing.
			for (int i = 1; i < 10; i++) Assert.Empty(p.Run("tap GunDetail/BtUpgrade"));
			shown = p.Run("wait 1", "show");
			Assert.Equal(10, PlayerPrefs.GetInt("UpgradeTimeICE"));
			Assert.Contains("GunDetail/Max: sprite bt_max", shown);
			Assert.Equal(0, PlayerPrefs.GetInt("Coin"));

			// Choosing FIRE, still locked, shows its unlock button and fires its laser on the
			// preview hero; the laser is gone four seconds later.
			shown = p.Run("tap TabWeapon", "tap FIRE", "wait 0.7", "show");
			Assert.Contains("GunDetail/BtUnlock", shown);
			Assert.Contains("PanelPlayer/Laser: sprite laser", shown);
			Assert.DoesNotContain("PanelPlayer/Laser", p.Run("wait 4", "show"));
			Assert.StartsWith("scene MapSelect", p.Run("tap BtHome", "frames 2", "show"));
		}
	}
}
