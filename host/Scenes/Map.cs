// Host: the stage scenes Map, Map1-Map4 (worlds 1-5; the code reads the world from MapDetail.selectedMap): one builder,
// Stage.Build, that the Tut scene reuses. The field is 17 x 8.7 units: floor top y -4.2, walls x ±8.5, ceiling y 4.5.
using UnityEngine;
using static Host.Make;
using static Host.Prefabs.StagePrefabs;

namespace Host.Scenes
{
	/// <summary>
	/// Each map scene is the same stage build; the scene name only names the background's blank
	/// sprite.
	/// </summary>
	static class MapScene { public static void Build() { Stage.Build("Map"); } }
	static class Map1Scene { public static void Build() { Stage.Build("Map1"); } }
	static class Map2Scene { public static void Build() { Stage.Build("Map2"); } }
	static class Map3Scene { public static void Build() { Stage.Build("Map3"); } }
	static class Map4Scene { public static void Build() { Stage.Build("Map4"); } }

	// The main objects of a stage scene, for scenes built on it.
	public class Stage
	{
		/// <summary>
		/// Kept so that scenes built on a stage, such as Tut, can reach the GameManager, the hero,
		/// the UI roots and the main camera after Build returns.
		/// </summary>
		public GameManager game;
		public PlayerController hero;
		public GameObject ui, ingame;
		public Camera cam;

		public static Stage Build(string scene)
		{
			// The project's collision matrix: among enemies, shots, pickups and the hero's body only enemies and hero shots meet.
			var layers = new[] { Foes, HeroShots, FoeShots, Pickups, HeroBody };
			// With layers 8 to 12, Foes + HeroShots = 17 is a sum no other pair reaches, so only 8
			// with 9 (either order) keeps colliding. Same-layer pairs, such as 8 with 8 (sum 16),
			// are ignored. Renumbering the layers can make another pair sum to 17.
			foreach (var l in layers)
				foreach (var m in layers)
					Physics2D.IgnoreLayerCollision(l, m, l + m != Foes + HeroShots);
			var s = new Stage();
			var camGo = Obj("Main Camera");
			camGo.tag = "MainCamera";
			camGo.transform.position = new Vector3(0, 0, -10);
			// An orthographic size of 5, with the camera at z -10, shows 10 units of height, from
			// y -5 to 5.
			s.cam = Add<Camera>(camGo, c => c.orthographicSize = 5);
			Add<CameraFollower>(camGo);
			Add<ShakeCamera>(camGo);
			Add<BackgroundLayer>(Obj("Background"), b => { b.target = camGo.transform; b.offset = 4; Add<SpriteRenderer>(b.gameObject).sprite = Blank(scene); });
			// Each entry is tag:x:y:width:height for a solid layer-0 box. Down, 10 high at y -9.2,
			// has its top at -4.2; up at 9.5 reaches down to 4.5; the 10-wide sides at ±13.5 have
			// inner faces at ±8.5.
			foreach (var b in new[] { "down:0:-9.2:40:10", "up:0:9.5:40:10", "left:-13.5:0:10:40", "right:13.5:0:10:40" }) {
				var p = b.Split(':');
				At(Box(Obj("Bound_" + p[0]), F(p[3]), F(p[4]), false), F(p[1]), F(p[2])).tag = p[0];
			}
			// The Enemy, Bullet and Effect pools; the AutoRecycle poolName strings in StagePrefabs
			// must match these names.
			foreach (var n in new[] { "Enemy", "Bullet", "Effect" }) Add<MyPool>(Obj(n), p => p.poolName = n);

			var ui = s.ui = Obj("UI");
			var uiCam = Add<Camera>(Obj("UICamera", ui), c => c.orthographicSize = 1);
			Add<UICamera>(uiCam.gameObject);
			var ingame = s.ingame = Obj("InGame", ui);
			// The hero is built before the UI because the special button copies its gunImages and
			// the danger animator is stored on it.
			s.hero = Hero<PlayerController>("Hero");
			var gm = s.game = Add<GameManager>(Obj("GameManager"));
			// Three top gates at y 3.5 (x -5, 0, 5) and two ground gates at y -3.6 near the walls.
			// The ground gates face inward: the left one RIGHT and the right one LEFT.
			gm.gateCenter = Gate<Gate>("GateCenter", 0, 3.5f);
			gm.gateLeft = Gate<Gate>("GateLeft", -5, 3.5f);
			gm.gateRight = Gate<Gate>("GateRight", 5, 3.5f);
			gm.gateDownLeft = Gate<GateDown>("GateDownLeft", -7.8f, -3.6f, Enemy.DIRECTION.RIGHT);
			gm.gateDownRight = Gate<GateDown>("GateDownRight", 7.8f, -3.6f, Enemy.DIRECTION.LEFT);
			gm.ingame = ingame;
			gm.loadingScr = LoadingScene.Overlay(ui, true);

			// In play: score, clock, stage, coins, hearts, combo, dash, special, wave label, move and pause buttons, boss bar.
			gm.scoreTxt = Label("Score", ingame, "00000");
			gm.timeTxt = Label("Time", ingame, "00:00");
			gm.mapName = Text("Stage", ingame, "");
			Add<CoinManager>(Obj("Coins", ingame), c => c.earnedCoinTxt = Label("Earned", c.gameObject, "0"));
			var hearts = Obj("Hearts", ingame);
			for (int i = 1; i <= 6; i++) Sprite("Heart" + i, hearts, "heart", false);
			Add<UIGrid>(hearts);
			Add<HeartUI>(hearts, h => h.lowhp = Sprite("LowHp", ingame, "lowhp", false).gameObject);
			Add<Combo>(Obj("Combo", ingame), c => {
				c.progress = Sprite("ComboBar", c.gameObject, "combo_bar", false);
				c.numberUI = Label("ComboCount", c.gameObject, "", false);
				c.effect = Label("ComboBonus", c.gameObject, "", false);
			});
			Add<Dash>(Obj("Dash", ingame), d => {
				d.view = Obj("DashView", d.gameObject, false);
				d.progress = Sprite("DashBar", d.view, "dash_bar");
				d.progress1 = Sprite("DashBar1", d.view, "dash_bar1");
			});
			// Built with no target because BtSpecial does not exist yet; its click delegate is
			// added once the component is on the button.
			var bt = Button("BtSpecial", ingame, null, null);
			var special = Add<BtSpecial>(bt, b => {
				b.gunImage = Add<UI2DSprite>(Obj("Gun", bt)).gameObject;
				b.lockImage = Sprite("Lock", bt, "lock", false).gameObject;
				b.effect = Sprite("Ready", bt, "special_ready", false).gameObject;
				b.progress = Sprite("Charge", bt, "special_bar");
				b.gunSpr = s.hero.gunImages;
			});
			bt.GetComponent<UIButton>().onClick.Add(new EventDelegate(special, "OnPressBt"));
			Add<WaveCountController>(Obj("WaveCount", ingame), w => w.label = Label("Wave", w.gameObject, "", false));
			// Each move button is a sprite named after itself, with the BoxCollider NGUI needs,
			// and MoveController on the same object.
			foreach (var n in new[] { "BtLeft", "BtRight" }) Add<MoveController>(Add<BoxCollider>(Sprite(n, ingame, n).gameObject).gameObject);
			Add<BossHealthBar>(Obj("BossHealth", ingame), b => { b.view = Obj("View", b.gameObject, false); b.bar = Sprite("Bar", b.view, "boss_bar"); });
			Add<PoolText>(Obj("PoolText", ui), p => {
				p.uiCam = uiCam;
				// These names must match the TextScore and TextNoti prefabs that
				// StagePrefabs.Build registers, so that build has to run before a stage scene
				// loads them.
				p.textScorePrefab = (GameObject)Resources.Load("TextScore");
				p.textNoti = (GameObject)Resources.Load("TextNoti");
			});
			// The default state "none" loops; "danger" plays 0.5 s and falls back to "none".
			s.hero.danger = Anim(Obj("danger", ui), "none", "danger:.5:none");
			Add<MissionPopup>(Obj("MissionPopup", ui), m => { m.popup = Obj("Popup", m.gameObject, false); m.missText = Label("Text", m.popup, ""); });
			Add<StaminaBoard>(Obj("Stamina", ui));
			Add<SmartVoucher>(Obj("Voucher", ui), v => {
				v.firstVoucher = Label("FirstVoucher", ui, "First pack: 125,000 coins", false).gameObject;
				v.specialVoucher = Label("SpecialVoucher", ui, "Special pack: 500,000 coins, FIRE gun and GENJI", false).gameObject;
				v.crazy_voucher = Label("CrazyVoucher", ui, "Crazy pack: 750,000 coins, THUNDER gun and KAMEN", false).gameObject;
				v.coinVoucher = Label("CoinVoucher", ui, "Trade gems for coins in the shop", false).gameObject;
			});

			// The countdown: 3, 2, 1, READY! (InterfaceAnimManager shows and hides the children).
			var start = Obj("GameStart", ui);
			Add<InterfaceAnimManager>(start);
			Add<GameStart>(start, g => {
				g.countDown = Text("Count", start, "", false);
				Anim(g.countDown.gameObject, "txt_Appear:.3");
				g.progress = Image("CountBar", start, "count_bar", false);
				g.missionText = Text("Mission", start, "", false);
			});

			// Built before the pause and game-over panels because both refer to it: Pause keeps
			// the object, and GameOver keeps its PopupStamina component.
			var stamina = Obj("PopupStamina", ui, false);
			Add<PopupStamina>(stamina, p => {
				p.btGem = Button("BtGem", stamina, p, "OnGemClick1", "1 gem");
				p.btStamina = Button("BtWatch", stamina, p, "OnWatchClick1", "Watch a video");
				Button("BtClose", stamina, p, "OnBack", "Close");
			});

			var ask = Obj("AskBoard", ui, false);
			gm.askBoard = Add<AskBoard>(ask, a => {
				a.title = Label("Title", ask, "Continue?");
				a.des = Label("Des", ask, "Would you like to pay gems or watch a video to revive?");
				a.btGem = Button("BtGem", ask, a, "OnClickGem");
				a.gemTxt = Label("GemTxt", a.btGem, "3 gems");
				a.btVideo = Button("BtVideo", ask, a, "OnClickVideo");
				a.videoTxt = Label("VideoTxt", a.btVideo, "Watch a video");
				Button("BtNo", ask, a, "OnBack", "No thanks");
			});

			var count = Obj("PauseCount", ui);
			var pc = Add<PauseCount>(count, c => c.text = Label("Count", count, "3", false));
			// The countdown label's TweenScale is disabled so it plays only when started, not at
			// Start.
			Add<TweenScale>(pc.text.gameObject, t => t.enabled = false);
			var pause = Obj("Pause", ui, false);
			gm.pauseView = Add<Pause>(pause, p => {
				p.scoreTxt = Label("Score", pause, "");
				p.coinTxt = Label("Coins", pause, "");
				p.stageTxt = Label("Stage", pause, "");
				p.missionTxt = Label("Mission", pause, "");
				p.missionDone = Sprite("MissionDone", pause, "done", false).gameObject;
				p.popupStamina = stamina;
				p.pauseCount = pc;
				Button("BtResume", pause, p, "OnResume", "Resume");
				Button("BtHome", pause, p, "OnHomeClick", "Home");
				Button("BtReplay", pause, p, "OnReplayClick", "Replay");
			});
			// This button sits in the in-play layer but calls OnPause on the Pause component,
			// which lives on the inactive Pause object. It must come after pauseView is set.
			Button("BtPause", ingame, gm.pauseView, "OnPause");

			var over = gm.gameover = Obj("GameOver", ui, false);
			Add<GameOver>(over, g => {
				g.scoreTxt = Label("Score", over, "");
				g.coinTxt = Label("Coins", over, "");
				g.reasonTxt = Add<UI2DSprite>(Obj("Reason", over));
				g.failed = Blank("failed");
				g.timeup = Blank("timeup");
				g.popupStamina = stamina.GetComponent<PopupStamina>();
				g.hand = Sprite("Hand", over, "hand", false).gameObject;
				// Each entry is label:method. For example, "Gem:OnGemClick" gives a button BtGem,
				// labelled Gem, that calls g.OnGemClick.
				foreach (var b in new[] { "Home:OnHomeClick", "Replay:OnReplayClick", "Gem:OnGemClick", "Video:OnWatchVideo", "Upgrade:OnUpgradeClick" })
					Button("Bt" + b.Split(':')[0], over, g, b.Split(':')[1], b.Split(':')[0]);
			});

			var win = gm.victory = Obj("Victory", ui, false);
			Add<VictoryNew>(win, v => {
				v.black = Add<RectTransform>(Image("Black", win, "black").gameObject);
				v.winView = Sprite("Win", win, "win", false).gameObject;
				v.failView = Sprite("Fail", win, "fail", false).gameObject;
				var sum = v.sumaryView = Obj("Summary", win, false);
				v.scoreText = Text("Score", sum, "0");
				v.coinText = Text("Coins", sum, "0");
				v.clearTimeText = Text("ClearTime", sum, "");
				v.comboText = Text("Combo", sum, "");
				v.bonusText = Text("Bonus", sum, "");
				v.coinFirstReward = Text("FirstReward", sum, "", false);
				v.missionTexts = new UnityEngine.UI.Text[3];
				v.stars = new GameObject[3];
				for (int i = 0; i < 3; i++) {
					v.missionTexts[i] = Text("Mission" + (i + 1), sum, "");
					v.stars[i] = Sprite("Star" + (i + 1), sum, "star", false).gameObject;
				}
				// Fills five VictoryNew fields by reflection. For example, field "newScore" gets
				// an object named NewScore that shows sprite newScore. Each string must be a
				// public instance field of VictoryNew, or GetField returns null and SetValue
				// throws.
				foreach (var n in new[] { "success", "fail", "newScore", "failed", "perfect" })
					typeof(VictoryNew).GetField(n).SetValue(v, Sprite(char.ToUpper(n[0]) + n.Substring(1), sum, n, false).gameObject);
				v.coinEffect = Add<ParticleSystem>(Obj("CoinEffect", win, false));
				v.btVideo = Button("BtVideo", win, v, "VideoClick", "x2 coins", false);
				v.buttons = Obj("Buttons", win, false);
				Button("BtNext", v.buttons, v, "OnNextClick", "Next");
				Button("BtReplay", v.buttons, v, "OnReplayClick", "Replay");
				Button("BtHome", v.buttons, v, "OnHomeClick", "Home");
			});
			return s;
		}

		static float F(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

		// The hero: trigger body tagged Player; one model per hero type (PlayerData.TYPE order) with its hand; gun, laser,
		// magnets, shield, buffs. The HeroMulti prefab is the same with PlayerControllerMulti.
		public static T Hero<T>(string name) where T : PlayerController
		{
			// The root is a 0.5 x 1 trigger on layer 0 at y -3.6. The solid 0.6 x 1 Body child
			// goes on HeroBody, a layer that ignores the other stage layers.
			var go = At(Box(Obj(name), .5f, 1, true), 0, -3.6f);
			go.tag = "Player";
			Add<Rigidbody2D>(go, r => r.gravityScale = 0);
			Box(Obj("Body", go), .6f, 1, false, HeroBody);
			var pc = Add<T>(go);
			pc.animators = new Animator[8];
			pc.hands = new GameObject[8];
			// Model i is named after (PlayerData.TYPE)i, so animators[i] and hands[i] line up with
			// the enum's value i; all eight models start inactive.
			for (int i = 0; i < 8; i++) {
				var m = Obj(((PlayerData.TYPE)i).ToString(), go, false);
				Add<MeshRenderer>(m);
				var a = pc.animators[i] = Anim(m, "stand_idle", "idle", "run", "hit:.3:idle", "die:1", "truot:.2:idle", "dash:.2:idle", "victory");
				// The is_move flag switches between idle and run in both directions; hit, truot
				// and dash return to idle after their lengths.
				a.AddTransition("idle", "run", "is_move", true);
				a.AddTransition("run", "idle", "is_move", false);
				Add<PlayerEvent>(m, e => e.clr = pc);
				Add<SoundEvent>(m);
				pc.hands[i] = At(Obj("Hand", m), .2f, 0);
			}
			var gun = Obj("Gun", go);
			pc.gunImage = Add<SpriteRenderer>(gun, r => r.sprite = Blank("gun_none"));
			pc.gunImages = new Sprite[7];
			// Gun sprites are indexed by GunData.TYPE values 0 to 6 and named gun_ plus the
			// value's name.
			for (int i = 0; i < 7; i++) pc.gunImages[i] = Blank("gun_" + (GunData.TYPE)i);
			pc.shootPoint = At(Obj("ShootPoint", gun), 0, .6f).transform;
			// An 8-unit box centred 4 units along the shoot point, so it runs from the shoot point
			// to 8 units ahead.
			pc.laser = At(Box(Obj("Laser", pc.shootPoint.gameObject, false), .6f, 8, true), 0, 4);
			Add<LaserScript>(pc.laser);
			// Two inactive pickup triggers, 3 x 3 and 30 x 30, on layer 0.
			pc.magnet = Box(Obj("Magnet", go, false), 3, 3, true);
			pc.magnet1 = Box(Obj("Magnet1", go, false), 30, 30, true);
			pc.shield = Add<SpriteRenderer>(Obj("Shield", go, false), r => r.sprite = Blank("shield")).gameObject;
			pc.electric = Obj("Electric", go, false);
			pc.saw = Obj("Saw", go, false);
			Anim(pc.saw, "saw_idle", "saw_start:.3:saw_idle", "saw_end:.3:saw_idle");
			pc.checkTouch = Obj("CheckTouch", go);
			pc.blueBuff = Add<ParticleSystem>(Obj("BlueBuff", go), p => p.playOnAwake = false);
			pc.yellowBuff = Add<ParticleSystem>(Obj("YellowBuff", go), p => p.playOnAwake = false);
			return pc;
		}

		// A gate: its "open" clip calls OnCallEnemy, which spawns its queue at the gate.
		static T Gate<T>(string name, float x, float y, Enemy.DIRECTION direct = Enemy.DIRECTION.NONE) where T : Gate
		{
			var go = At(Obj(name), x, y);
			return Add<T>(go, g => {
				g.anim = Anim(go, "idle", "open:.4:idle", "close:.4:idle");
				// The open clip lasts 0.4 s and calls OnCallEnemy at 0.3 s, then returns to idle.
				g.anim.AddEvent("open", .3f, "OnCallEnemy");
				g.spawnPoint = go.transform;
				// The cast goes through Gate because the type parameter cannot be cast straight to
				// GateDown; only GateDown gets a direction.
				if (g is GateDown) ((GateDown)(Gate)g).direct = direct;
			});
		}
	}
}
