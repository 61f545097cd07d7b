// Host: the MapDetail scene (a world's stages): MapDetail, the ring of eight BtLevel toggles, the stage info panel
// (LevelDetail), friends' scores, stamina popup, stamina, wallet, the first-visit hint and the loading overlay.
using UnityEngine;
using static Host.Make;

namespace Host.Scenes
{
	static class MapDetailScene
	{
		public static void Build()
		{
			var root = Obj("MapDetail");
			var md = Add<MapDetail>(root);
			md.worldName = Label("WorldName", root, "");
			Button("BtBack", root, md, "OnBackClick", "Back");

			// Friends' scores of the selected stage, shared by the eight buttons; the row is the template they copy.
			var friends = Obj("Friends", root, false);
			// A vertical grid with 80-unit cells holds the friend rows. Row and Me start inactive:
			// Row is the template each BtLevel copies, and Me is the player's own entry.
			var grid = Add<UIGrid>(Obj("Grid", friends), g => { g.arrangement = UIGrid.Arrangement.Vertical; g.cellHeight = 80; });
			var row = Row("Row", friends, false);
			var me = Row("Me", friends, false).GetComponent<ScoreItem>();
			// If FacebookManager.instance is still null here, Make.Button adds no click to
			// BtLogin.
			var login = FacebookManager.instance;
			var btLogin = Button("BtLogin", friends, login, "OnSettingConnect", "Log in to see friends", false);

			// Stage k sits on a circle of radius 300 at 45° steps; turning the ring by 45°(k-1) brings it to the front.
			var ring = Obj("Ring", root);
			md.levelRotation = Obj("Levels", ring);
			for (int i = 1; i <= 8; i++) {
				var go = Obj("Level" + i, md.levelRotation);
				// Worked positions: Level1 at angle 0 sits at (0, 0, -300), Level3 at 90° at (300,
				// 0, 0), and Level5 at 180° at (0, 0, 300).
				double a = System.Math.PI / 4 * (i - 1);
				go.transform.localPosition = new Vector3(300 * (float)System.Math.Sin(a), 0, -300 * (float)System.Math.Cos(a));
				Add<UIWidget>(go);
				Add<BoxCollider>(go);
				var bt = Add<BtLevel>(go);
				bt.index = i;
				// All eight toggles share group 1, so NGUI unchecks the others when one is
				// checked; each button's change and click go to its own BtLevel.
				Add<UIToggle>(go, t => t.group = 1).onChange.Add(new EventDelegate(bt, "OnValueChange"));
				Add<UIButton>(go).onClick.Add(new EventDelegate(bt, "OnClickBt"));
				bt.bg = Sprite("Bg", go, "stagethuong");
				bt.btName = Label("Name", go, "");
				bt.starHide = Obj("Stars", go);
				bt.stars = new GameObject[3];
				for (int s = 0; s < 3; s++) bt.stars[s] = Sprite("Star" + (s + 1), bt.starHide, "star", false).gameObject;
				bt.eff = Sprite("Eff", go, "eff", false).gameObject;
				// Every level button gets the same friend panel, grid, row template, own-score row
				// and login button.
				bt.friendView = friends;
				bt.grid = grid.gameObject;
				bt.friendPrefab = row;
				bt.currentUser = me;
				bt.btLogin = btLogin;
			}

			md.levelDetail = Detail(root, md);
			// The first-visit hand hint and the talk dialog start hidden, kept as tut1 and tut3.
			md.tut1 = Sprite("Tut1", root, "hand", false).gameObject;
			var talk = Obj("TalkDialog", root, false);
			Add<TalkDialogDetail>(talk, t => { t.dialogBg = Sprite("Bg", talk, "dialog"); t.dialogTxtLabel = Label("Text", talk, ""); });
			md.tut3 = talk;

			// The out-of-stamina popup starts hidden; MapDetail keeps the object, not its
			// PopupStamina component.
			var ps = Obj("PopupStamina", root, false);
			var popup = Add<PopupStamina>(ps);
			Label("Message", ps, "Out of stamina!");
			popup.btGem = Button("BtGem", ps, popup, "OnGemClick", "Play for 1 gem");
			popup.btStamina = Button("BtWatch", ps, popup, "OnWatchClick", "Watch a video");
			Button("BtCancel", ps, popup, "OnBack", "Back");
			md.popupStamina = ps;

			var st = Obj("Stamina", root);
			Add<StaminaBoard>(st, s => { s.staminaTxt = Label("Count", st, ""); s.timeTxt = Label("Time", st, ""); });
			var coins = Obj("Coins", root);
			Add<CoinManager>(coins, c => { c.totalCoinTxt = Label("Coin", coins, ""); c.totalCrystalTxt = Label("Gem", coins, ""); });
			// The curtain is added last and starts active.
			md.loadingScr = LoadingScene.Overlay(root, true);
		}

		static GameObject Row(string name, GameObject parent, bool active)
		{
			var go = Obj(name, parent, active);
			// A score row: rank, name and score labels and an avatar texture, all kept on its
			// ScoreItem.
			Add<ScoreItem>(go, r => {
				r.rank = Label("Rank", go, "");
				r.userName = Label("Name", go, "");
				r.score = Label("Score", go, "");
				r.avatar = Add<UITexture>(Obj("Avatar", go));
			});
			return go;
		}

		// The stage info panel: the board slides in over a dimming sprite; its content appears by InterfaceAnimManager.
		static LevelDetail Detail(GameObject root, MapDetail md)
		{
			var go = Obj("LevelDetail", root);
			var ld = Add<LevelDetail>(go);
			ld.black = Sprite("Black", go, "black").gameObject;
			// The dimmer starts fully transparent. Its TweenAlpha, disabled until played, fades it
			// to 0.7 over 0.3 s.
			ld.black.GetComponent<UISprite>().alpha = 0;
			Add<TweenAlpha>(ld.black, t => { t.from = 0; t.to = 0.7f; t.duration = 0.3f; t.enabled = false; });
			ld.board = Obj("Board", go);
			MapSelectScene.Away(ld.board);
			ld.stageName = Text("StageName", ld.board, "");
			var c = ld.content = Obj("Content", ld.board);
			Add<InterfaceAnimManager>(c);
			ld.starActive = Blank("star_on");
			ld.starInactive = Blank("star_off");
			// All three stars start as star_off; starActive and starInactive hold the two blank
			// sprites to swap between.
			ld.stars = new UnityEngine.UI.Image[3];
			for (int i = 0; i < 3; i++) ld.stars[i] = Image("Star" + (i + 1), c, "star_off");
			ld.mainMission = Text("Mission1", c, "");
			ld.mainMissionDone = Sprite("Mission1Done", c, "tick").gameObject;
			ld.secondMission = Text("Mission2", c, "");
			ld.secondMissionDone = Sprite("Mission2Done", c, "tick").gameObject;
			ld.lastMission = Text("Mission3", c, "");
			ld.lastMissionDone = Sprite("Mission3Done", c, "tick").gameObject;
			ld.highScoreTxt = Text("HighScore", c, "");
			ld.highComboTxt = Text("HighCombo", c, "");
			ld.timeClearTxt = Text("ClearTime", c, "");
			ld.firstReward = Text("FirstReward", c, "");
			ld.firstRewardDone = Sprite("FirstRewardDone", c, "tick").gameObject;
			// Play, Guns and Heroes call MapDetail, while Close calls Deactive on the LevelDetail
			// itself.
			Button("BtPlay", ld.board, md, "OnPlay", "Play");
			Button("BtClose", ld.board, ld, "Deactive", "Close");
			Button("BtGun", ld.board, md, "OnGunClick", "Guns");
			Button("BtHero", ld.board, md, "OnHeroClick", "Heroes");
			return ld;
		}
	}
}
