// Host: the shop scene Upgrade1 (tabs, hero/gun/ability/store cards and their popups, wallet, not-enough board, coin
// exchange, the shop tutorial's dialog, loading overlay).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using static Host.Make;
using static Host.Prefabs.StagePrefabs;

namespace Host.Scenes
{
	// A uGUI Toggle in a ToggleGroup (switch-off not allowed) with its onValueChanged(bool) call: a tap turns the
	// group's other toggles off (each reports false), then this one on (it reports true), in Unity's order.
	public class GroupToggle : MonoBehaviour
	{
		/// <summary>
		/// Every toggle in this array must also carry a GroupToggle, because OnClick reaches them
		/// through GetComponent.
		/// </summary>
		public Toggle[] group;
		public MonoBehaviour target;
		/// <summary>
		/// The method is looked up by name with GetMethod, so it must be public and take one bool.
		/// </summary>
		public string method;

		/// <summary>
		/// Tapping tab 2 while tab 0 is on makes tab 0 report false, then tab 2 report true.
		/// Tapping a tab that is already on skips it in the loop and reports true again.
		/// </summary>
		public void OnClick()
		{
			foreach (var t in group)
				if (t.gameObject != gameObject && t.isOn) t.GetComponent<GroupToggle>().Report(false);
			Report(true);
		}

		void Report(bool on)
		{
			GetComponent<Toggle>().isOn = on;
			// Reflection calls the target's method with the new state, after isOn has been set.
			target.GetType().GetMethod(method).Invoke(target, new object[] { on });
		}
	}

	// A uGUI button's persistent calls that reach no script of the game: objects shown and hidden, a tab turned on.
	public class Calls : MonoBehaviour
	{
		/// <summary>
		/// The empty arrays let OnClick loop over show and hide even when Wire leaves one of them
		/// unset.
		/// </summary>
		public GameObject[] show = new GameObject[0], hide = new GameObject[0];
		public GroupToggle tab;

		/// <summary>
		/// Show runs before hide, so an object listed in both ends up hidden. The tab is switched
		/// last.
		/// </summary>
		void OnClick()
		{
			foreach (var g in show) g.SetActive(true);
			foreach (var g in hide) g.SetActive(false);
			if (tab != null) tab.OnClick();
		}
	}

	static class Upgrade1Scene
	{
		/// <summary>
		/// Every value from 0 up to MAX minus one, in enum order. The cards and popup icons are
		/// indexed in this order.
		/// </summary>
		static readonly PlayerData.TYPE[] Heroes = Enumerable.Range(0, (int)PlayerData.TYPE.MAX).Select(i => (PlayerData.TYPE)i).ToArray();
		internal static readonly GunData.TYPE[] Guns = Enumerable.Range(0, (int)GunData.TYPE.MAX).Select(i => (GunData.TYPE)i).ToArray();
		/// <summary>
		/// Set in Build before any popup is made, because Cover reads it when the popups are built.
		/// </summary>
		static GameObject board;

		/// <summary>
		/// Builds the shop under one root: the wallet, four tabs, the not-enough board, one view
		/// per tab with its cards and popup, and the store packs. The store button's hide list is
		/// filled last, once every popup it closes exists.
		/// </summary>
		public static void Build()
		{
			var root = Obj("Shop");
			var wallet = At(Obj("Wallet", root), 3, 4);
			// The shop's wallet uses the uGUI Text fields, while the other scenes set the NGUI
			// label fields.
			Add<CoinManager>(wallet, c => { c.totalCoinText = Text("Coins", wallet, ""); c.totalCrystalText = Text("Gems", wallet, ""); });
			Add<MyPool>(Obj("Effect", root), p => p.poolName = "Effect");
			var shop = Add<ShopController>(root);
			shop.loadingScr = LoadingScene.Overlay(root, true);
			Button("BtHome", root, shop, "OnHomeClick", "Home");
			// The names and methods arrays are matched by index, so tab i calls methods[i].
			var names = new[] { "TabHero", "TabGun", "TabAbility", "TabShop" };
			var methods = new[] { "OnHeroClick", "OnGunClick", "OnAbilityClick", "OnShopClick" };
			shop.btTabs = new Toggle[4];
			for (int i = 0; i < 4; i++) {
				var go = Sprite(names[i], root, names[i]).gameObject;
				Add<BoxCollider>(go);
				// Only the first tab starts on, since the check is i == 0.
				shop.btTabs[i] = Add<Toggle>(go, t => t.isOn = i == 0);
				// Each GroupToggle shares the array being filled, which is complete once the loop
				// ends.
				Add<GroupToggle>(go, t => { t.group = shop.btTabs; t.target = shop; t.method = methods[i]; });
			}
			shop.loading = Obj("Purchasing", root, false);
			Text("Text", shop.loading, "Please wait...");

			board = shop.notEnoughBoard = Obj("NotEnough", root, false);
			var enough = Add<PopupEnough>(board, e => { e.title = Label("Title", board, "Not Enough"); e.des = Label("Message", board, "Get gems and coins in the store?"); });
			// Pay hides the board through Wire, then switches the store tab (set on the next
			// line).
			var toStore = Wire(Button("BtPay", board, enough, "OnPayGem", "Store"), null, board);
			toStore.tab = shop.btTabs[3].GetComponent<GroupToggle>();
			// Cancel has no target, and its Calls component only hides the board.
			Wire(Button("BtCancel", board, null, null, "Cancel"), null, board);

			var hv = Add<HeroView>(shop.heroView = Obj("HeroView", root));
			hv.scroll = Add<ScrollRect>(hv.gameObject);
			Button("BtLeft", hv.gameObject, hv, "OnLeft");
			Button("BtRight", hv.gameObject, hv, "OnRight");
			hv.heroes = Heroes.Select(t => Card<ItemHero>(t.ToString(), hv.gameObject, h => {
				h.playerType = t;
				h.currency = new[] { Blank("coin"), Blank("gem") };
				// The MeshRenderer goes on the card's Model object, which Card has already created
				// before running this callback.
				Add<MeshRenderer>(h.content);
			})).ToArray();
			hv.popupCharacter = HeroPopup(root);

			// Only the hero view starts active, matching the first tab being on.
			var gv = Add<GunView>(shop.gunView = Obj("GunView", root, false));
			gv.scroll = Add<ScrollRect>(gv.gameObject);
			Button("BtLeft", gv.gameObject, gv, "OnLeft");
			Button("BtRight", gv.gameObject, gv, "OnRight");
			gv.guns = Guns.Select(t => Card<ItemGun>(t.ToString(), gv.gameObject, g => {
				g.gunType = t;
				g.currency = new[] { Blank("coin"), Blank("gem") };
			})).ToArray();
			gv.popupGun = GunPopup(root);

			var av = Add<AbilityView>(shop.abilityView = Obj("AbilityView", root, false));
			av.abilities = new[] { ItemAbility.ABILITY_TYPE.LUCK, ItemAbility.ABILITY_TYPE.SHIELD, ItemAbility.ABILITY_TYPE.NONSTOP, ItemAbility.ABILITY_TYPE.TIME }
				.Select(t => Card<ItemAbility>(t.ToString(), av.gameObject, a => {
					a.abilityType = t;
					a.btDisable = Blank("bt_disable");
					a.btEnable = Blank("bt_enable");
					a.bgbuy = Obj("Price", a.gameObject);
					a.unlockValue = Text("Value", a.bgbuy, "");
					Image("Coin", a.bgbuy, "coin");
					a.botText = Text("Status", a.gameObject, "", false);
				})).ToArray();
			av.popupAbility = AbilityPopup(root);

			var sv = Add<ShopView>(shop.shopView = Obj("ShopView", root, false));
			var ask = Add<AskCoinExchange>(Obj("AskCoinExchange", root, false));
			ask.aPoint = Obj("Point", ask.gameObject).transform;
			Text("Message", ask.gameObject, "Trade 100 gems for 50,000 coins?");
			Button("BtOk", ask.gameObject, ask, "OnOkPurchase", "OK");
			Button("BtCancel", ask.gameObject, ask, "OnCancel", "Cancel");
			// Seven pack names. Index i is cast to ItemInapp.ITEMTYPE i, so this order must follow
			// the enum.
			var packs = new[] { "Watch a video", "100 gems", "750 gems", "50,000 coins for 100 gems", "Starter pack", "Special pack", "Crazy pack" };
			sv.items = Enumerable.Range(0, packs.Length).Select(i => {
				var type = (ItemInapp.ITEMTYPE)i;
				// Only the COIN_EXCHANGE card targets the exchange panel's OnClick. The others are
				// built with a null target.
				var go = Button(type.ToString(), sv.gameObject, type == ItemInapp.ITEMTYPE.COIN_EXCHANGE ? ask : null, "OnClick");
				Add<Image>(go, im => im.sprite = Blank("pack"));
				Text("Name", go, packs[i]);
				return Add<ItemInapp>(go, p => { p.itemType = type; p.priceTxt = Text("Price", go, ""); });
			}).ToArray();

			var talk = Button("TalkDialogShop", root, null, null);
			var tds = Add<TalkDialogShop>(talk, t => { t.dialogBg = talk.GetComponent<UISprite>(); t.dialogTxtLabel = Label("Text", talk, "", false); });
			// The dialog button is built without a target, and OnNext is added to its onClick
			// afterward.
			talk.GetComponent<UIButton>().onClick.Add(new EventDelegate(tds, "OnNext"));
			// This replaces the single-board hide list that Wire set, so paying also closes
			// whichever item popup is open.
			toStore.hide = new[] { board, hv.popupCharacter.gameObject, gv.popupGun.gameObject, av.popupAbility.gameObject };
		}

		static Calls Wire(GameObject button, GameObject show, GameObject hide)
		{
			// A null show or hide leaves that field's empty array in place.
			return Add<Calls>(button, c => { if (show != null) c.show = new[] { show }; if (hide != null) c.hide = new[] { hide }; });
		}

		// A shop card: a tap on it calls OnClickInfo; Select / Selected / Lock (price) buttons; clip Open fires OnOpenDone.
		static T Card<T>(string name, GameObject parent, System.Action<T> set) where T : ItemShop
		{
			var go = Button(name, parent, null, null);
			var c = Add<T>(go);
			// Tapping the card body calls OnClickInfo. The buttons below call their own methods.
			go.GetComponent<UIButton>().onClick.Add(new EventDelegate(c, "OnClickInfo"));
			c.nameTxt = Text("Name", go, "");
			c.imageContent = Image("Image", go, name.ToLower());
			c.content = Obj("Model", go);
			c.selectedText = Text("Badge", go, "");
			c.selectEffect = Image("Glow", go, "select_glow", false).gameObject;
			// Ability cards reuse the same two buttons under other names: BtUpgrade and BtBuy,
			// both calling OnClickInfo.
			bool ability = c is ItemAbility;
			c.btSelected = Button(ability ? "BtUpgrade" : "BtSelected", go, c, "OnClickInfo", null, false);
			Image("Bg", c.btSelected, "bt_enable");
			Text("Text", c.btSelected, ability ? "Upgrade" : "Selected");
			c.btSelect = Button(ability ? "BtBuy" : "BtSelect", go, c, ability ? "OnClickInfo" : "OnClickSelect", null, false);
			Text("Text", c.btSelect, ability ? "Buy" : "Select");
			c.btLock = Button("BtLock", go, c, "OnClickBuy", null, false);
			c.unlockCurrency = Image("Currency", c.btLock, "coin");
			c.unlockValue = Text("Price", c.btLock, "");
			c.anim = Anim(go, "Closed", "Open:.3:Shown", "Shown", "Close:.3:Closed");
			// The event fires at 0.3 seconds, the end of the Open clip.
			c.anim.AddEvent("Open", .3f, "OnOpenDone");
			set(c);
			return c;
		}

		// Stat bars: BlockStat blocks with their current / upgrade marks.
		static GameObject[] Grids(GameObject parent, int blocks, params string[] names)
		{
			// One row object per name. Grids(p, 10, "Health", "Speed", "FireRate") gives three
			// rows of Block1 to Block10.
			return names.Select(n => {
				var g = Obj(n, parent);
				for (int i = 1; i <= blocks; i++) {
					var b = Obj("Block" + i, g);
					// Both marks start hidden in every block.
					Add<BlockStat>(b, s => { s.current = Image("On", b, "bar_on", false).gameObject; s.upgrade = Image("Up", b, "bar_up", false).gameObject; });
				}
				return g;
			}).ToArray();
		}

		static GameObject[] Arrows(GameObject parent)
		{
			// Three hidden arrows, named Arrow1 to Arrow3.
			return Enumerable.Range(1, 3).Select(i => Image("Arrow" + i, parent, "arrow", false).gameObject).ToArray();
		}

		// A priced button, and the greyed cover the popup puts over it when the wallet is short (a tap shows the board).
		static GameObject Priced(string name, GameObject p, MonoBehaviour target, string method, out Text price, out Image currency)
		{
			// The priced button starts hidden, with its currency icon and price as children.
			var b = Button(name, p, target, method, null, false);
			currency = Image("Currency", b, "coin");
			price = Text("Price", b, "");
			return b;
		}

		/// <summary>
		/// The cover shows the static board when tapped, so the board must already be assigned.
		/// </summary>
		static GameObject Cover(string name, GameObject p) { return Wire(Button(name, p, null, null, null, false), board, null).gameObject; }

		/// <summary>
		/// A Spine effect object that starts hidden.
		/// </summary>
		static SkeletonAnimation Effect(GameObject p) { return Add<SkeletonAnimation>(Obj("UpgradeEffect", p, false)); }

		static PopupCharacter HeroPopup(GameObject root)
		{
			var p = Obj("PopupCharacter", root, false);
			var pc = Add<PopupCharacter>(p);
			pc.nameTxt = Text("Name", p, "");
			pc.characterIcon = Image("Icon", p, "");
			// Icon i belongs to hero type i, in the order of Heroes.
			pc.imageIcon = Heroes.Select(t => Blank("hero_" + t.ToString().ToLower())).ToArray();
			// The hero popup gets a third currency sprite, pack, which the gun popup does not
			// have.
			pc.currency = new[] { Blank("coin"), Blank("gem"), Blank("pack") };
			pc.grid = Grids(p, 10, "Health", "Speed", "FireRate");
			pc.upgradeArrow = Arrows(p);
			pc.ability = Text("Ability", p, "");
			pc.nextUpgrade = Text("AbilityInfo", p, "");
			pc.btUpgrade = Priced("BtUpgrade", p, pc, "OnUpgrade", out pc.price, out pc.currencyIcon);
			pc.btUpgradeDis = Cover("BtUpgradeDis", p);
			pc.btUpgradeMax = Sprite("Max", p, "bt_max", false).gameObject;
			pc.btUnlock = Priced("BtUnlock", p, pc, "OnUnlock", out pc.priceUnlock, out pc.currencyIconUnlock);
			pc.btLockDis = Cover("BtUnlockDis", p);
			pc.eff = Effect(p);
			Button("BtBack", p, pc, "OnBack");
			return pc;
		}

		static PopupGun GunPopup(GameObject root)
		{
			var p = Obj("PopupGun", root, false);
			var pg = Add<PopupGun>(p);
			pg.nameTxt = Text("Name", p, "");
			pg.nextLevelTxt = Text("Special", p, "");
			pg.characterIcon = Image("Icon", p, "");
			pg.imageIcon = Guns.Select(t => Blank("gun_" + t.ToString().ToLower())).ToArray();
			pg.currency = new[] { Blank("coin"), Blank("gem") };
			// Same layout as the hero popup, with Damage, Charge and Ultimate rows.
			pg.grid = Grids(p, 10, "Damage", "Charge", "Ultimate");
			pg.upgradeArrow = Arrows(p);
			pg.btUpgrade = Priced("BtUpgrade", p, pg, "OnUpgrade", out pg.price, out pg.currencyIcon);
			pg.btUpgradeDis = Cover("BtUpgradeDis", p);
			pg.btUpgradeMax = Sprite("Max", p, "bt_max", false).gameObject;
			pg.btUnlock = Priced("BtUnlock", p, pg, "OnUnlock", out pg.priceUnlock, out pg.currencyIconUnlock);
			pg.btUnlockDis = Cover("BtUnlockDis", p);
			pg.eff = Effect(p);
			Button("BtBack", p, pg, "OnBack");
			return pg;
		}

		static PopupAbility AbilityPopup(GameObject root)
		{
			var p = Obj("PopupAbility", root, false);
			var pa = Add<PopupAbility>(p);
			pa.name = Text("Name", p, "");
			pa.icon = Image("Icon", p, "");
			pa.des = Text("Des", p, "");
			pa.desNext = Text("Next", p, "");
			// A single five-block row, handed over as its transform.
			pa.grid = Grids(p, 5, "Level")[0].transform;
			// Unlike the hero and gun popups, this upgrade button starts shown and carries its own
			// coin icon and price.
			pa.btUpgrade = Button("BtUpgrade", p, pa, "OnUpgradeClick");
			pa.textUpgrade = Text("Text", pa.btUpgrade, "");
			Image("Coin", pa.btUpgrade, "coin");
			pa.price = Text("Price", pa.btUpgrade, "");
			pa.btUpgradeDis = Cover("BtUpgradeDis", p);
			pa.btUpgradeMax = Sprite("Max", p, "bt_max", false).gameObject;
			pa.eff = Effect(p);
			Button("BtBack", p, pa, "OnBack");
			return pa;
		}
	}
}
