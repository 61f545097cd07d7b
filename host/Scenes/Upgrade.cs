// Host: the older NGUI upgrade screen, built as its own scene "Upgrade": its exits load MapSelect / map1 directly and
// nothing in the code shows it inside another scene.
using System.Linq;
using UnityEngine;
using static Host.Make;
using static Host.Prefabs.StagePrefabs;

namespace Host.Scenes
{
	// The older NGUI upgrade screen: a firing preview of the hero (PanelPlayer), tabs (PanelTop), hero and gun buttons
	// with their detail panels, ability cards, wallet. Reached by loading "Upgrade" (no code of the game loads it).
	static class UpgradeScene
	{
		/// <summary>
		/// Builds a whole NGUI screen with its own camera: the hero preview, two detail panels and
		/// ability cards, then the tabs and the hero and gun pickers. The pickers are created last
		/// because they are handed to the detail panels made before them.
		/// </summary>
		public static void Build()
		{
			var cam = Add<Camera>(Obj("Camera"));
			// The MainCamera tag lets Camera.main find this camera, and the UICamera added next
			// lets NGUI send input through it.
			cam.gameObject.tag = "MainCamera";
			Add<UICamera>(cam.gameObject);
			var root = Obj("Upgrade");
			var wallet = Obj("Wallet", root);
			Add<CoinManager>(wallet, c => { c.totalCoinTxt = Label("Coins", wallet, ""); c.totalCrystalTxt = Label("Gems", wallet, ""); });
			// A pool named "Bullet" for the preview hero's shots.
			Add<MyPool>(Obj("Bullet", root), p => p.poolName = "Bullet");

			var pp = Add<PanelPlayer>(At(Obj("PanelPlayer", root), 38, 0));
			var go = pp.gameObject;
			// Three particle systems. Each has playOnAwake off, so none plays until called.
			pp.normalEff = Fx("NormalEff", go); pp.upgradeEff = Fx("UpgradeEff", go); pp.redEff = Fx("RedEff", go);
			pp.player = Obj("Player", go);
			pp.anim = Anim(pp.player, "dungmotcho", "idle", "update:.5:dungmotcho");
			// The same sprite is set on the renderer and kept as gunDefault in one chained
			// assignment.
			pp.gun = Add<SpriteRenderer>(Obj("Gun", pp.player), s => s.sprite = pp.gunDefault = Blank("gun_default"));
			// The order follows Upgrade1Scene.Guns, so entry i is the sprite for GunData.TYPE i,
			// named "gun_" plus the lowercased type name.
			pp.guns = Upgrade1Scene.Guns.Select(t => Blank("gun_" + t.ToString().ToLower())).ToArray();
			// The shoot point sits one unit to the right of PanelPlayer.
			pp.shootPoint = At(Obj("ShootPoint", go), 1, 0).transform;
			pp.cam = cam;
			pp.laser = Obj("Laser", go, false);
			Add<SpriteRenderer>(pp.laser, s => s.sprite = Blank("laser"));
			Button("BtPlay", root, pp, "OnPlayClick", "Play");
			Button("BtHome", root, pp, "OnHomeClick", "Home");

			// The detail panels come before the tabs: the tabs' first onChange (at their Start) reads GunDetail.instance.
			var hd = Detail<HeroDetail>("HeroDetail", root);
			// The hero grids have ten bars each, and the ability cards below have five.
			hd.heart = Grid("Heart", hd); hd.speed = Grid("Speed", hd); hd.firerate = Grid("FireRate", hd);
			hd.ability = Label("Ability", hd.gameObject, "");
			hd.unlockPrice = Label("Price", hd.gameObject, "");
			hd.btUpgrade = Button("BtUpgrade", hd.gameObject, hd, "OnUpgradeClick", "Upgrade");
			hd.btUnlock = Button("BtUnlock", hd.gameObject, hd, "OnUnlockClick", "Unlock");
			hd.btMax = Sprite("Max", hd.gameObject, "bt_max").gameObject;
			var gd = Detail<GunDetail>("GunDetail", root);
			gd.damage = Grid("Damage", gd); gd.frate = Grid("FireRate", gd); gd.duration = Grid("Duration", gd);
			gd.ability = Label("Ability", gd.gameObject, "");
			gd.unlockPrice = Label("Price", gd.gameObject, "");
			gd.btUpgrade = Button("BtUpgrade", gd.gameObject, gd, "OnUpgradeClick", "Upgrade");
			gd.btUnlock = Button("BtUnlock", gd.gameObject, gd, "OnUnlockClick", "Unlock");
			gd.btMax = Sprite("Max", gd.gameObject, "bt_max").gameObject;
			// The ability cards are grouped under one object placed 640 units to the right.
			var abilities = At(Obj("Abilities", root), 640, 0);
			foreach (var t in new[] { AbilityItem.ABILITY_TYPE.LUCK, AbilityItem.ABILITY_TYPE.SHIELD, AbilityItem.ABILITY_TYPE.NONSTOP, AbilityItem.ABILITY_TYPE.TIME }) {
				var card = Obj(t.ToString(), abilities);
				var a = Add<AbilityItem>(card, x => { x.type = t; x.gridLevel = Add<UIGrid>(Obj("Level", card)); x.btMax = Sprite("Max", card, "bt_max", false).gameObject; });
				for (int i = 0; i < 5; i++) Sprite("Bar", a.gridLevel.gameObject, "bar");
				a.btUpgrade = Button("BtUpgrade", card, a, "OnClickUpgrade");
				a.upgradeCoin = Label("Price", a.btUpgrade, "");
			}

			var top = Add<PanelTop>(Obj("PanelTop", root));
			top.scroolView = Obj("Scroll", root);
			// The scroll view and the item list view are the same object.
			top.itemListView = top.scroolView;
			// The UIWidget gives this object's TweenAlpha a widget whose alpha it can drive.
			Add<UIWidget>(top.itemListView);
			Add<TweenAlpha>(top.itemListView, t => t.enabled = false);
			var heroes = Obj("Heroes", top.scroolView);
			var guns = Obj("Guns", top.scroolView, false);
			// itemList index 0 is heroes and 1 is guns, and detailList follows the same tab order.
			top.itemList = new[] { heroes, guns };
			top.detailList = new[] { hd.gameObject, gd.gameObject, abilities };
			top.menuList = new[] {
				Toggle("TabHero", top.gameObject, true, top, "OnHeroToggle"), Toggle("TabWeapon", top.gameObject, false, top, "OnWeaponToggle"),
				Toggle("TabAbility", top.gameObject, false, top, "OnAbilityToggle") };
			// The tabs share group 1. Hero buttons use group 2 and gun buttons group 3, so turning
			// one on clears only its own group.
			foreach (var t in top.menuList) t.group = 1;
			// Four hero buttons. Only these also send their toggle's onChange to OnValueChange.
			hd.btHeroes = new[] { PlayerData.TYPE.DEFAULT, PlayerData.TYPE.MONEY, PlayerData.TYPE.IRON, PlayerData.TYPE.STORM }.Select(t => {
				var b = Pick<BtHero>(t.ToString(), heroes, 2);
				b.type = t; b.nametxt = Label("Name", b.gameObject, ""); b.upgrade = Label("Upgrade", b.gameObject, "");
				b.toggle = b.GetComponent<UIToggle>(); b.model = Obj("Model", b.gameObject);
				b.toggle.onChange.Add(new EventDelegate(b, "OnValueChange"));
				return b;
			}).ToArray();
			// Four gun buttons, whose toggles get no onChange call.
			gd.btGuns = new[] { GunData.TYPE.ICE, GunData.TYPE.ROCKET, GunData.TYPE.POISON, GunData.TYPE.FIRE }.Select(t => {
				var b = Pick<BtGun>(t.ToString(), guns, 3);
				b.type = t; b.nameTxt = Label("Name", b.gameObject, ""); b.upgrade = Label("Upgrade", b.gameObject, "");
				b.toggle = b.GetComponent<UIToggle>(); b.model = Obj("Model", b.gameObject);
				return b;
			}).ToArray();
		}

		/// <summary>
		/// Particle systems set not to play on awake, at start size 1.9.
		/// </summary>
		static ParticleSystem Fx(string name, GameObject parent) { return Add<ParticleSystem>(Obj(name, parent), p => { p.playOnAwake = false; p.startSize = 1.9f; }); }

		// A detail panel that fades in by its TweenAlpha.
		static T Detail<T>(string name, GameObject parent) where T : MonoBehaviour
		{
			var go = Obj(name, parent);
			Add<UIWidget>(go);
			// From is 0 and the tween is disabled, so the panel fades in only when something
			// enables it.
			Add<TweenAlpha>(go, t => { t.from = 0; t.enabled = false; });
			return Add<T>(go);
		}

		static UIGrid Grid(string name, Component panel)
		{
			var g = Add<UIGrid>(Obj(name, panel.gameObject));
			// Ten bar sprites per stat grid.
			for (int i = 0; i < 10; i++) Sprite("Bar", g.gameObject, "bar");
			return g;
		}

		// A hero/gun button: its toggle (in a group) takes the tap before the button's OnClickBt reads it.
		static T Pick<T>(string name, GameObject parent, int group) where T : MonoBehaviour
		{
			var go = Sprite(name, parent, name).gameObject;
			Add<BoxCollider>(go);
			// The group number passed in (2 for heroes, 3 for guns) keeps the two pickers from
			// clearing each other.
			Add<UIToggle>(go, t => t.group = group);
			var b = Add<T>(go);
			Add<UIButton>(go).onClick.Add(new EventDelegate(b, "OnClickBt"));
			return b;
		}
	}
}
