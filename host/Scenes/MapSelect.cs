// Host: the MapSelect scene (world map): MapController and five world cards, stamina, wallet, the boards it opens
// (daily missions, achievements, daily spin, high scores, offers, gem exchange), the map tutorial and the loading overlay.
using UnityEngine;
using static Host.Make;

namespace Host.Scenes
{
	static class MapSelectScene
	{
		public static void Build()
		{
			var root = Obj("MapSelect");
			var map = Add<MapController>(root);
			map.cam = Obj("MapCamera", root);
			var inGame = Obj("InGame", root);
			map.totalStarTxt = Label("TotalStars", inGame, "");
			var worlds = Obj("Worlds", inGame);
			// The array is sized for exactly five worlds, and the loop fills every slot. Each card
			// keeps its zero-based slot in index, so for i = 2 the object is named "World3" and
			// its index is 2.
			map.mapItems = new MapItem[5];
			for (int i = 0; i < 5; i++) {
				var go = Obj("World" + (i + 1), worlds);
				var item = map.mapItems[i] = Add<MapItem>(go);
				item.index = i;
				item.name = Label("Name", go, "");
				item.stars = Label("Stars", go, "");
				// The icon is not stored in any field. Only its click reaches the item, and the
				// method is named by a string, so it must match a public method name on MapItem.
				Button("Icon", go, item, "OnClickIcon");
				item.btLock = Sprite("Lock", go, "lock").gameObject;
				// Require is a child of the lock sprite, so in Unity's hierarchy it shows and
				// hides together with the lock.
				item.require = Label("Require", item.btLock, "");
				// Content is created with false, like the other pieces that start hidden. Its
				// frame and play button appear only when content is turned on.
				item.content = Obj("Content", go, false);
				Sprite("Frame", item.content, "world_selected");
				item.btSelect = Button("BtPlay", item.content, item, "OnClickPlay", "Play");
			}
			// Both arrows target the controller itself, not a world card.
			map.btLeft = Button("BtLeft", inGame, map, "OnMoveLeft");
			map.btRight = Button("BtRight", inGame, map, "OnMoveRight");

			var st = Obj("Stamina", inGame);
			// The two labels are made inside the callback because they are children of the same
			// Stamina object that carries the board.
			var stamina = Add<StaminaBoard>(st, s => { s.staminaTxt = Label("Count", st, ""); s.timeTxt = Label("Time", st, ""); });
			// The board's slot popup is only assigned further down (stamina.popupSlot), so
			// ExtraSlot depends on the whole of Build having run.
			Button("BtExtraSlot", st, stamina, "ExtraSlot", "+");
			var coins = Obj("Coins", inGame);
			// The CoinManager is kept in no field here. It is reached only through its own
			// component, with its coin and gem labels set in the callback.
			Add<CoinManager>(coins, c => { c.totalCoinTxt = Label("Coin", coins, ""); c.totalCrystalTxt = Label("Gem", coins, ""); });

			// The controller holds the whole button row through this field, not each button.
			var buttons = map.buttons = Obj("Buttons", inGame);
			Button("BtBack", buttons, map, "OnBack", "Home");
			Button("BtShop", buttons, map, "OnClickShop", "Shop");
			Button("BtBuyCoin", buttons, map, "OnClickBuyCoin", "+ coins");
			Button("BtBuyGem", buttons, map, "OnClickBuyGem", "+ gems");
			var btMission = Button("BtMission", buttons, map, "OnClickMission", "Missions");
			var btAchievement = Button("BtAchievement", buttons, map, "OnClickAchievement", "Achievements");
			var gacha = Sprite("BtGacha", buttons, "BtGacha").gameObject;
			// NGUI only sends touches to objects with a collider. The gacha sprite is not made
			// through Button, so it gets its own BoxCollider.
			Add<BoxCollider>(gacha);
			// The notification dot is created with false, so it starts hidden under the gacha
			// button.
			Add<BtGacha>(gacha, g => { g.timeTxt = Label("Time", gacha, ""); g.noti = Sprite("Noti", gacha, "noti", false).gameObject; });
			map.tut1 = Sprite("Tut1", buttons, "hand", false).gameObject;

			// Popups shown by their tweens (alpha and scale from 0).
			var slot = Add<PopupSlot>(Popup("PopupSlot", root));
			// The stamina board reaches this popup only through this field, which is why the board
			// was built first.
			stamina.popupSlot = slot;
			Label("Message", slot.gameObject, "One more stamina slot for 100 gems?");
			Button("BtPaySlot", slot.gameObject, slot, "OnPayGem", "100 gems");
			Button("BtCancelSlot", slot.gameObject, slot, "OnCancel", "Cancel");
			var enough = Add<PopupEnough>(Popup("PopupEnough", root));
			enough.title = Label("Title", enough.gameObject, "");
			enough.des = Label("Message", enough.gameObject, "Get more in the shop?");
			// BtToShop calls a method named OnPayGem on PopupEnough, the same name the slot
			// popup's pay button uses on PopupSlot.
			Button("BtToShop", enough.gameObject, enough, "OnPayGem", "Shop");
			Button("BtCancelEnough", enough.gameObject, enough, "OnCancel", "Cancel");

			// The exchange panel starts hidden. The button that opens it (BtExchange) lives in the
			// Buttons row but targets this panel's OnClick.
			var exchange = Add<AskCoinExchange>(Obj("AskCoinExchange", root, false));
			exchange.aPoint = Obj("Point", exchange.gameObject).transform;
			Label("Message", exchange.gameObject, "Trade 100 gems for 50,000 coins?");
			Button("BtOk", exchange.gameObject, exchange, "OnOkPurchase", "OK");
			Button("BtCancel", exchange.gameObject, exchange, "OnCancel", "Cancel");
			Button("BtExchange", buttons, exchange, "OnClick", "Gems to coins");
			// popupView and the exchange component refer to the same object.
			map.popupView = exchange.gameObject;

			// Missions and Achievements also put a badge on the button they are given, so those
			// buttons must exist first.
			map.missionView = Missions(root, btMission);
			map.achievementView = Achievements(root, btAchievement);
			map.dailySpine = Spin(root, inGame);
			// The leaderboard and the offers are kept in no controller field. They are reached
			// through their own components.
			HighScores(root, buttons);
			Offers(root, map);
			var popup = Add<MissionPopup>(Obj("MissionPopup", root));
			// The inner Popup starts hidden, while the MissionPopup object itself stays active.
			popup.popup = Obj("Popup", popup.gameObject, false);
			popup.missText = Label("Text", popup.popup, "");
			map.chestView = Obj("Chest", root, false);
			Sprite("Box", map.chestView, "chest");
			Label("Text", map.chestView, "Daily chest!");

			var tut = Obj("TutorialMap", root, false);
			// The collider gives the tutorial object a touch area, and the UIButton added next
			// sends each tap on it to TutorialMap.OnNext.
			Add<BoxCollider>(tut);
			var tm = Add<TutorialMap>(tut);
			Add<UIButton>(tut).onClick.Add(new EventDelegate(tm, "OnNext"));
			tm.box = Sprite("Box", tut, "dialog").gameObject;
			tm.text = Label("Text", tm.box, "");
			map.tut = tut;
			// MapSelect passes true here, while Menu passes false for its overlay.
			map.loadingScr = LoadingScene.Overlay(root, true);
		}

		// A panel that slides in from twice Make.OutOfView, so that its rows laid out below it stay out of view too.
		internal static TweenPosition Away(GameObject go)
		{
			var t = Slide(go);
			// Multiplying the whole vector pushes whatever start offset Slide chose twice as far
			// out.
			t.from *= 2;
			t.duration = 0.3f;
			// The panel is placed at the start point right away, so it is already out of view
			// before its tween first runs.
			go.transform.localPosition = t.from;
			return t;
		}

		static GameObject Popup(string name, GameObject parent)
		{
			var go = Sprite(name, parent, name).gameObject;
			// Alpha 0 and scale zero keep the popup invisible until its two tweens run. The tweens
			// are disabled, so neither plays on its own.
			go.GetComponent<UISprite>().alpha = 0;
			go.transform.localScale = Vector3.zero;
			Add<TweenAlpha>(go, t => { t.from = 0; t.duration = 0.3f; t.enabled = false; });
			Add<TweenScale>(go, t => { t.from = Vector3.zero; t.duration = 0.3f; t.enabled = false; });
			return go;
		}

		// A board as MissionBoard/AchievementBoard show it: bg slides in over a dimming sprite (black); a badge on its button.
		static GameObject Board(string name, GameObject parent, GameObject button, out GameObject bg, out GameObject black, out UIGrid grid, out GameObject notify, out UILabel count)
		{
			var go = Obj(name, parent);
			black = Sprite("Black", go, "black").gameObject;
			black.GetComponent<UISprite>().alpha = 0;
			// The black sprite fades from 0 to 0.7, so it dims the scene behind the board without
			// hiding it.
			Add<TweenAlpha>(black, t => { t.from = 0; t.to = 0.7f; t.duration = 0.3f; t.enabled = false; });
			bg = Obj("Bg", go);
			// The tween that Away returns is not kept here.
			Away(bg);
			// Alphabetic sorting orders rows by object name. For the mission rows, named after
			// their types, this gives ALL, COIN, COMBO, KILL, WIN, whatever order they were
			// created in.
			grid = Add<UIGrid>(Obj("Grid", bg), g => { g.arrangement = UIGrid.Arrangement.Vertical; g.sorting = UIGrid.Sorting.Alphabetic; g.cellHeight = 120; });
			// The badge is parented to the caller's button, not to the board, and starts hidden.
			notify = Sprite("Noti", button, "noti", false).gameObject;
			count = Label("Count", notify, "");
			return go;
		}

		static GameObject Missions(GameObject root, GameObject button)
		{
			GameObject bg, black, notify; UIGrid grid; UILabel count;
			var go = Board("MissionBoard", root, button, out bg, out black, out grid, out notify, out count);
			var board = Add<MissionBoard>(go, b => { b.bg = bg; b.black = black; b.grid = grid; b.notify = notify; b.notiCount = count; });
			foreach (var type in new[] { ButtonMission.MISSION_TYPE.KILL, ButtonMission.MISSION_TYPE.COIN, ButtonMission.MISSION_TYPE.COMBO, ButtonMission.MISSION_TYPE.WIN, ButtonMission.MISSION_TYPE.ALL }) {
				// Every row gets true as its last argument except ALL, which gets false.
				var row = Sprite(type.ToString(), grid.gameObject, "khungmission", type != ButtonMission.MISSION_TYPE.ALL).gameObject;
				var m = Add<ButtonMission>(row, b => b.type = type);
				m.missionName = Label("Name", row, "");
				m.missionDes = Label("Des", row, "");
				m.missionValue = Label("Reward", row, "");
				m.progress = Sprite("Progress", row, "progress");
				m.progressTxt = Label("ProgressTxt", row, "");
				m.status = Label("Status", row, "");
				// Claim starts hidden in every row.
				m.btClaim = Button("BtClaim", row, m, "OnClickClaim", "Claim", false);
				// Only the ALL row is also handed to the board as doneallMission.
				if (type == ButtonMission.MISSION_TYPE.ALL) board.doneallMission = m;
			}
			// The close button is a child of bg, so it slides together with the board.
			Button("BtCloseMissions", bg, board, "OnBack", "Close");
			return go;
		}

		static GameObject Achievements(GameObject root, GameObject button)
		{
			GameObject bg, black, notify; UIGrid grid; UILabel count;
			var go = Board("AchievementBoard", root, button, out bg, out black, out grid, out notify, out count);
			// Unlike MissionBoard, this board gets no grid field.
			var board = Add<AchievementBoard>(go, b => { b.bg = bg; b.black = black; b.notify = notify; b.notiCount = count; });
			// One row for each enum value from SCORE up to, but not including, MAX. The loop
			// relies on the enum's numeric order.
			for (var type = ButtonAchievement.ACHIEVEMENT_TYPE.SCORE; type < ButtonAchievement.ACHIEVEMENT_TYPE.MAX; type++) {
				var row = Sprite(type.ToString(), grid.gameObject, "khungachievement").gameObject;
				var a = Add<ButtonAchievement>(row);
				a.type = type;
				a.missionName = Label("Name", row, "");
				a.missionDes = Label("Des", row, "");
				a.missionValue = Label("Reward", row, "");
				a.valueIcon = Sprite("GemIcon", row, "gem");
				a.bgProgress = Sprite("BgProgress", row, "bgprogress").gameObject;
				a.progress = Sprite("Progress", row, "progress");
				a.progressTxt = Label("ProgressTxt", row, "");
				// Status starts hidden here, while the mission row's status starts shown.
				a.status = Label("Status", row, "", false);
				a.btClaim = Button("BtClaim", row, a, "OnClickClaim", "Claim", false);
				a.starLevels = new GameObject[3];
				// Each row has three star sprites, all created hidden.
				for (int i = 0; i < 3; i++) a.starLevels[i] = Sprite("Star" + (i + 1), row, "star", false).gameObject;
			}
			Button("BtCloseAchievements", bg, board, "OnBack", "Close");
			return go;
		}

		// The daily spin (inactive until BtGacha opens it): nine prize tiles, the highlight that runs over them, spin and back.
		static DailySpin Spin(GameObject root, GameObject inGame)
		{
			var go = Obj("DailySpin", root, false);
			var spin = Add<DailySpin>(go);
			spin.inGame = inGame;
			spin.anim = Add<Animator>(go);
			spin.anim.AddState("idle", 1, true);
			spin.anim.AddState("start", 0.5f, true);
			// Done alone is added without the third argument that idle and start pass.
			spin.anim.AddState("done", 0.5f);
			var c1 = Obj("Content1", go);
			var c2 = Obj("Content2", go);
			// Both contents start at twice the off-screen offset and slide in over 0.3 seconds.
			spin.content1 = Away(c1);
			spin.content2 = Away(c2);
			foreach (var type in new[] { BtGif.GIFT_TYPE.COIN_SMALL, BtGif.GIFT_TYPE.COIN_NORMAL, BtGif.GIFT_TYPE.COIN_BIG, BtGif.GIFT_TYPE.GEM, BtGif.GIFT_TYPE.GEM1,
				BtGif.GIFT_TYPE.GEM2, BtGif.GIFT_TYPE.EMPTY, BtGif.GIFT_TYPE.BOX, BtGif.GIFT_TYPE.BUFF_COIN }) {
				// The sprite name comes from the type, so COIN_SMALL uses "gift_coin_small".
				var tile = Sprite(type.ToString(), c1, "gift_" + type.ToString().ToLower()).gameObject;
				Add<BtGif>(tile, b => b._type = type);
				Add<TweenAlpha>(tile, t => { t.to = 0.2f; t.duration = 0.3f; t.enabled = false; });
			}
			var sel = Sprite("Selected", c1, "selected", false);
			// PingPong runs the highlight's alpha back and forth toward 0.3 for as long as the
			// tween is enabled.
			Add<TweenAlpha>(sel.gameObject, t => { t.to = 0.3f; t.duration = 0.2f; t.style = UITweener.Style.PingPong; t.enabled = false; });
			spin.selected = sel.transform;
			spin.effectTxt = Label("Result", c2, "", false);
			// Only BtStart is kept by DailySpin. Back is reached only through its click.
			spin.BtStart = Button("BtStart", c2, spin, "OnStartDraw", "Spin");
			Button("BtBack", c2, spin, "OnBack", "Back");
			return spin;
		}

		static void HighScores(GameObject root, GameObject buttons)
		{
			var go = Obj("HighScoreBoard", root);
			var board = Add<HighScoreBoard>(go);
			board.view = Obj("View", go);
			Away(board.view);
			board.grid = Add<UIGrid>(Obj("Grid", board.view), g => { g.arrangement = UIGrid.Arrangement.Vertical; g.sorting = UIGrid.Sorting.Alphabetic; g.cellHeight = 100; });
			// The player's own row is the only row built into the grid.
			var me = Obj("Me", board.grid.gameObject);
			board.playerHighScore = Add<BtHighScore>(me, b => {
				b.index = Label("Rank", me, "");
				b.name = Label("Name", me, "You");
				b.score = Label("Stars", me, "");
				b.avatar = Add<UITexture>(Obj("Avatar", me));
			});
			Button("BtCloseScores", board.view, board, "Deactive", "Close");
			// The board's opener sits in the map's Buttons row, while its closer sits inside the
			// board view.
			Button("BtHighScore", buttons, board, "Active", "Leaderboard");
		}

		// SmartVoucher's offers; each leads to the shop's store tab.
		static void Offers(GameObject root, MapController map)
		{
			var go = Obj("SmartVoucher", root);
			var sv = Add<SmartVoucher>(go);
			// Each offer starts hidden, and every offer's buy button calls the same OnClickBuyGem
			// that the map's "+ gems" button uses.
			sv.firstVoucher = Offer(go, map, "FirstPack", "First pack: 125,000 coins");
			sv.specialVoucher = Offer(go, map, "SpecialPack", "Special pack: 500,000 coins, FIRE gun and GENJI");
			sv.crazy_voucher = Offer(go, map, "CrazyPack", "Crazy pack: 750,000 coins, THUNDER gun and KAMEN");
			sv.coinVoucher = Offer(go, map, "CoinOffer", "Trade gems for coins in the shop");
		}

		static GameObject Offer(GameObject parent, MapController map, string name, string text)
		{
			var go = Obj(name, parent, false);
			Label("Text", go, text);
			Button("BtBuy", go, map, "OnClickBuyGem", "Shop");
			return go;
		}
	}
}
