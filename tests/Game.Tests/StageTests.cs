// Tests: playing a stage (Map): countdown, moving, shooting, waves, drops, coins, combo, dash, special, hearts, continue,
// game over, time up, pause, victory, boss.
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StageTests
	{
		// A new player's game on stage world-level as MapDetail starts it; skip = straight to play, without the countdown.
		static Play Stage(int world, int level, bool skip = true, string gun = null)
		{
			// Random.InitState(7) seeds Unity's random numbers after the first two frames, so
			// waves and drops come the same way on each run.
			var p = new Play();
			p.Run("frames 2");
			Random.InitState(7);
			// The gun name is parsed into GunData.TYPE and saved as the chosen gun before the
			// stage loads.
			if (gun != null) ObscuredPrefs.SetInt("GunIndex", (int)System.Enum.Parse(typeof(GunData.TYPE), gun));
			MapDetail.selectedMap = world;
			MapDetail.selectedLevel = level;
			// World 0 is the scene "Map", world 1 "Map1", and so on.
			Engine.LoadScene(world > 0 ? "Map" + world : "Map");
			// Hides the countdown and calls StartGame at once, so play begins with no count.
			if (skip) p.Run("frames 1", "tap GameStart Deactive", "tap GameManager StartGame");
			return p;
		}

		/// <summary>
		/// The hero of the loaded stage; it changes when a new stage loads.
		/// </summary>
		static PlayerController Hero { get { return PlayerController.instance; } }

		// Hits the enemies whose collider is on, as the hero's shots do, for that many seconds.
		static void Fire(Play p, float seconds)
		{
			// One frame per loop at 60 fps, so Fire(p, 1) gives 60 hits, one a frame, each to the
			// first enemy in FindObjectsOfType whose collider is on; enemies with the collider off
			// take none.
			for (int f = 0; f < seconds * 60; f++) {
				foreach (var e in Object.FindObjectsOfType<Enemy>())
					if (e.GetComponent<Collider2D>().enabled) { e.GetDamage(1); break; }
				p.Run("frames 1");
			}
		}

		[Fact]
		public void CountdownThenPlayAndMove()
		{
			var p = Stage(0, 1, false);
			// 2.2 s into the countdown the count reads 3, the clock 01:20, and no player bullet
			// exists yet.
			var s = p.Run("wait 2.2", "show");
			Assert.Contains("UI/GameStart/Count: text \"3\"", s);
			Assert.Contains("UI/InGame/Time: label \"01:20\"", s);
			Assert.Empty(Object.FindObjectsOfType<PlayerBullet>());
			// The hero can walk during the countdown: one second of RightArrow takes it to x 3 to
			// 3.4.
			p.Run("keydown RightArrow", "wait 1", "keyup RightArrow");
			Assert.InRange(Hero.transform.position.x, 3, 3.4f);
			Assert.Contains("Count: text \"READY!\"", p.Run("wait 2", "show"));
			// After the countdown the clock runs (01:18) and the hero fires.
			s = p.Run("wait 3", "show");
			Assert.DoesNotContain("GameStart", s);
			Assert.Contains("UI/InGame/Time: label \"01:18\"", s);
			Assert.NotEmpty(Object.FindObjectsOfType<PlayerBullet>());
			// The on-screen buttons and a touch on the left half walk left.
			p.Run("tap BtLeft OnMoveLeftDown", "wait .5", "tap BtLeft OnMoveLeftUp", "touch down 100 300", "wait .5", "touch up 100 300");
			// Walking left turns the hero round: its y rotation reads 180.
			Assert.True(Hero.transform.position.x < 1);
			Assert.Equal(180, Mathf.RoundToInt(Hero.transform.eulerAngles.y));
		}

		[Fact]
		public void ShotsKillForScoreAndCombo()
		{
			// The first enemy, hit as it falls, bounces left: the hero follows it and shoots it down.
			var p = Stage(0, 1);
			// The first kill scores 5, on the score and as a floating text.
			var s = p.Run("wait 1", "keydown LeftArrow", "wait .5", "keyup LeftArrow", "show");
			Assert.Equal(1, Enemy.totalKill);
			Assert.Contains("UI/InGame/Score: label \"00005\"", s);
			Assert.Contains("UI/PoolText/TextScore(Clone): label \"5\"", s);
			// A second kill within the combo window brings x2 and a score of 10; 4.5 s later the
			// combo count is gone.
			Fire(p, .1f);
			s = p.Run("show");
			Assert.Contains("UI/InGame/Score: label \"00010\"", s);
			Assert.Contains("UI/InGame/Combo/ComboCount: label \"x2\"", s);
			Assert.Contains("label \"Combo\"", s);
			Assert.DoesNotContain("ComboCount", p.Run("wait 4.5", "show"));
			// Two shots that reach one enemy in the same step kill it once.
			Enemy foe = null;
			// Up to 300 frames for an enemy with its collider on; each frame runs after its check.
			for (int i = 0; i < 300 && foe == null; i++, p.Run("frames 1"))
				foe = System.Array.Find(Object.FindObjectsOfType<Enemy>(), e => e.GetComponent<Collider2D>().enabled);
			int kills = Enemy.totalKill;
			foe.GetDamage(99);
			foe.GetDamage(99);
			// Two 99-damage hits in one step count one kill.
			Assert.Equal(kills + 1, Enemy.totalKill);
		}

		[Fact]
		public void WavesComeThroughTheGatesWithDrops()
		{
			var p = Stage(0, 1);
			// The first enemy comes in at x 0.
			Assert.Contains("Enemy/NORMAL: enemy at 0,", p.Run("wait .5", "show"));
			// One second of hits clears it, Enemy.count falls to 0, and 15 frames later Wave 1
			// comes in at the two gates, x -5 and 5.
			Fire(p, 1);
			Assert.Equal(0, Enemy.count);
			var s = p.Run("frames 15", "show");
			Assert.Contains("UI/InGame/WaveCount/Wave: label \"Wave 1\"", s);
			var gates = System.Array.ConvertAll(Object.FindObjectsOfType<Enemy>(), e => Mathf.RoundToInt(e.transform.position.x));
			System.Array.Sort(gates);
			Assert.Equal(new[] { -5, 5 }, gates);
			// Wave 2 grants a drop at 3 s: the next enemy to die lets it fall.
			p.Run("wait 2.7");
			Assert.True(GameManager.instance.canDropItem);
			Fire(p, .5f);
			s = p.Run("show");
			Assert.Contains("Effect/Powerup", s);
			Assert.False(GameManager.instance.canDropItem);
			Assert.Contains("UI/InGame/WaveCount/Wave: label \"Final wave\"", s);
		}

		[Fact]
		public void CoinsArePickedUpAndPulledByTheMagnet()
		{
			var p = Stage(0, 1);
			// A coin worth 7 placed on the hero is picked up within two frames: the earned count
			// and a "+7" text show.
			MyPool.SpawnObj("Enemy", "Coin", Hero.transform.position, Quaternion.identity).GetComponent<CoinController>().Init(7);
			var s = p.Run("frames 2", "show");
			Assert.Contains("UI/InGame/Coins/Earned: label \"7\"", s);
			Assert.Contains("label \"+7\"", s);
			Hero.magnet.SetActive(true);
			// With the magnet on, a coin worth 5 placed at 1.2, 0.5 from the hero is pulled in
			// within a second: 7 + 5 = 12.
			MyPool.SpawnObj("Enemy", "Coin", Hero.transform.position + new Vector3(1.2f, .5f), Quaternion.identity).GetComponent<CoinController>().Init(5);
			Assert.Contains("UI/InGame/Coins/Earned: label \"12\"", p.Run("wait 1", "show"));
		}

		[Fact]
		public void DoubleTapDashesWithCooldown()
		{
			var p = Stage(0, 1);
			// A double tap at x 1000 dashes right to 3 to 3.7 and shows the cooldown bar; one at x
			// 100 during the cooldown does nothing, so DashCount stays 1.
			var s = p.Run("doubletap 1000 300", "wait .3", "show");
			Assert.InRange(Hero.transform.position.x, 3, 3.7f);
			Assert.Contains("UI/InGame/Dash/DashView/DashBar", s);
			p.Run("doubletap 100 300", "wait .3");
			Assert.Equal(1, Hero.DashCount);
			// After 2 s the bar is gone and a double tap on the left dashes back to about 0.
			Assert.DoesNotContain("DashView", p.Run("wait 2", "show"));
			p.Run("doubletap 100 300", "wait .3");
			Assert.Equal(2, Hero.DashCount);
			Assert.InRange(Hero.transform.position.x, -.3f, .3f);
		}

		[Fact]
		public void SpecialChargesByHitsAndFires()
		{
			var p = Stage(0, 1, true, "ICE");
			Assert.Contains("UI/InGame/BtSpecial/Gun: sprite gun_ICE", p.Run("show"));
			// Uncharged, the button does nothing: SpecialCount stays 0.
			p.Run("tap BtSpecial");
			Assert.Equal(0, Hero.SpecialCount);
			// 31 kills charge the ICE special; firing it sends three freeze bullets and empties
			// the bar.
			for (int i = 0; i < 31; i++) BtSpecial.instance.AddKill();
			Assert.Contains("UI/InGame/BtSpecial/Ready: sprite special_ready", p.Run("show"));
			p.Run("tap BtSpecial", "frames 1");
			Assert.Equal(1, Hero.SpecialCount);
			Assert.Equal(3, Object.FindObjectsOfType<FrezeeBullet>().Length);
			Assert.Contains("UI/InGame/BtSpecial/Charge: sprite special_bar fill 0", p.Run("show"));
			// Space fires the special while the gun still has special time.
			p.Run("key Space");
			Assert.Equal(2, Hero.SpecialCount);
			// FIRE's laser, switched on over an enemy, burns it while it stays in the beam.
			p = Stage(0, 1, true, "FIRE");
			p.Run("wait 1");
			var foe = Object.FindObjectOfType<Enemy>();
			// Moves the hero by the x gap between the enemy and the laser, so the beam lines up
			// over the enemy.
			Hero.transform.position += Vector3.right * (foe.transform.position.x - Hero.laser.transform.position.x);
			// 32 kills charge FIRE's special.
			for (int i = 0; i < 32; i++) BtSpecial.instance.AddKill();
			float heart = foe.Heart;
			p.Run("tap BtSpecial", "frames 10");
			Assert.True(Hero.laser.activeInHierarchy);
			Assert.True(foe.Heart < heart);
		}

		[Fact]
		public void SquidPatrolsAgainAfterLandingAndHomingShotsTurnTheShortWay()
		{
			var p = Stage(0, 1);
			// A medium squid heading left from -3, 3; OnHitGround is called by hand as though it
			// had landed.
			var squid = MyPool.SpawnObj("Enemy", "SQUID", new Vector3(-3, 3), Quaternion.identity).GetComponent<SquidEnemy>();
			squid.Init(Enemy.SIZE.MEDIUM, Enemy.DIRECTION.LEFT);
			p.Run("wait 1.1");
			squid.OnHitGround();
			p.Run("wait 1.1");
			float x = squid.transform.position.x;
			p.Run("wait .3");
			Assert.NotEqual(x, squid.transform.position.x);
			// Shot down during its wind-up, it fires nothing.
			for (int i = 0; i < 240 && !squid.anim.GetCurrentAnimatorStateInfo(0).IsName("prepare_attack"); i++) p.Run("frames 1");
			squid.GetDamage(99);
			p.Run("wait 1.1");
			Assert.Empty(Object.FindObjectsOfType<EnemyBullet5>());
			// Heading 359 with the hero or the missile's mark down to the left (a heading of about 110): the short way is up through 0.
			var find = Host.Make.Add<PlayerFind>(Host.Make.At(Host.Make.Obj("Find"), 3, -2.6f), f => f.timeTrace = 1);
			var missile = Host.Make.Add<PlayerMissile>(Host.Make.Obj("Missile"));
			missile.transform.position = new Vector3(6, 6);
			// Both start at a z angle of -1, which Unity reads back as 359; a frame later both lie
			// between 0 and 10, so they turned up through 0, not down through 180.
			find.transform.eulerAngles = missile.transform.eulerAngles = new Vector3(0, 0, -1);
			p.Run("frames 1");
			Assert.InRange(find.transform.eulerAngles.z, 0, 10);
			Assert.InRange(missile.transform.eulerAngles.z, 0, 10);
		}

		[Fact]
		public void DamageTakesHeartsShieldSavesOneAndItemsHelp()
		{
			var p = Stage(0, 1);
			// Two hits in one step take one heart: health reads 2, Heart3 is gone and Heart2
			// stays.
			var s = p.Run("tap Hero GetDamage", "tap Hero GetDamage", "show");
			Assert.Equal(2, Hero.Data.health);
			Assert.DoesNotContain("Heart3", s);
			Assert.Contains("Hearts/Heart2", s);
			// Waiting 1.1 s lets the next hit count; at one heart the low-health overlay shows.
			p.Run("wait 1.1", "tap Hero GetDamage");
			Assert.Contains("UI/InGame/LowHp: sprite lowhp", p.Run("show"));
			// The health item brings health back to 2 and the shield item puts a shield on the
			// hero; the next hit takes the shield instead of a heart.
			DropItem.SpawnItem(DropItem.ITEM_TYPE.HEALTH, Hero.transform.position);
			DropItem.SpawnItem(DropItem.ITEM_TYPE.SHIELD, Hero.transform.position);
			s = p.Run("frames 2", "show");
			Assert.Equal(2, Hero.Data.health);
			Assert.Contains("Hero/Shield: sprite shield", s);
			s = p.Run("wait 1.1", "tap Hero GetDamage", "show");
			Assert.Equal(2, Hero.Data.health);
			Assert.DoesNotContain("Hero/Shield", s);
		}

		[Fact]
		public void DyingOffersContinueThenDecliningShowsGameOver()
		{
			var p = Stage(0, 1);
			// Shoots down the first enemy, which gives the game-over score of 5.
			p.Run("wait 1", "keydown LeftArrow", "wait .5", "keyup LeftArrow");
			while (Hero.State != PlayerController.STATE.DIE) p.Run("tap Hero GetDamage", "wait 1.05");
			var s = p.Run("show");
			// Death stops time (timeScale 0) and offers the video; with no gems saved there is no
			// gem button.
			Assert.Contains("timeScale 0", s);
			Assert.Contains("UI/AskBoard/BtVideo", s);
			Assert.DoesNotContain("UI/AskBoard/BtGem", s);
			// Declining shows game over with the score, the earned coins and the failed reason,
			// and the in-game UI goes.
			s = p.Run("tap BtNo", "show");
			Assert.Contains("UI/GameOver/Score: label \"5\"", s);
			Assert.Contains("UI/GameOver/Coins: label \"" + CoinManager.instance.EarnedCoin + "\"", s);
			Assert.Contains("UI/GameOver/Reason: sprite failed", s);
			Assert.DoesNotContain("UI/InGame", s);
		}

		[Fact]
		public void RevivingWithGemsResumesAfterCount()
		{
			var p = Stage(0, 1);
			// The gem count is set both as saved and in CoinManager; the revive spends all 3.
			ObscuredPrefs.SetInt("Crystal", 3);
			CoinManager.instance.TotalCrystal = 3;
			var s = p.Run("tap Hero SuddenDeath", "tap BtGem", "show");
			Assert.Equal(0, Constant.GetTotalCrystal());
			Assert.Equal(1, Hero.Data.health);
			// The revive restores one heart and resumes after a 3-2-1 count with time stopped.
			Assert.Contains("UI/PauseCount/Count: label \"3\"", s);
			Assert.Contains("timeScale 0", s);
			Assert.Contains("timeScale 1", p.Run("wait 3.1", "show"));
			Assert.Equal(PlayerController.STATE.IDLE, Hero.State);
			// Asked once: a second death ends the game.
			Assert.Contains("UI/GameOver/Score", p.Run("wait 1", "tap Hero SuddenDeath", "show"));
		}

		[Fact]
		public void TimeUpOffersFifteenSecondsThenGameOver()
		{
			var p = Stage(0, 1);
			// A clear time of 0.5 ends the clock 0.6 s later; the video adds 15 s, which read
			// 00:15 after the 3.1 s resume count. A second time up goes straight to game over.
			GameManager.instance.clearTime = .5f;
			var s = p.Run("wait .6", "show");
			Assert.Contains("UI/AskBoard/Title: label \"Time Up\"", s);
			s = p.Run("tap BtVideo", "wait 3.1", "show");
			Assert.Contains("timeScale 1", s);
			Assert.Contains("UI/InGame/Time: label \"00:15\"", s);
			GameManager.instance.clearTime = .5f;
			s = p.Run("wait .6", "show");
			Assert.Contains("UI/GameOver/Reason: sprite timeup", s);
		}

		[Fact]
		public void PauseStopsTimeAndResumesAfterThreeTwoOne()
		{
			var p = Stage(0, 1);
			// Escape pauses: time stops and the board shows stage 1-1 and the score.
			var s = p.Run("key Escape", "show");
			Assert.Contains("timeScale 0", s);
			Assert.Contains("UI/Pause/Stage: label \"Stage 1-1\"", s);
			Assert.Contains("UI/Pause/Score: label \"0\"", s);
			// Resume counts 3-2-1 with time stopped: at 1.05 s the count reads 2, and 2 s later
			// time runs.
			s = p.Run("tap BtResume", "wait 1.05", "show");
			Assert.Contains("UI/PauseCount/Count: label \"2\"", s);
			Assert.Contains("timeScale 0", s);
			Assert.Contains("timeScale 1", p.Run("wait 2", "show"));
			// Replay from pause costs a stamina, pays the coins earned and starts the stage again.
			CoinManager.instance.EarnedCoin = 7;
			s = p.Run("tap BtPause", "tap BtReplay", "frames 2", "show");
			Assert.Contains("UI/GameStart", s);
			// The 8 is only the value for a missing key; the stamina spent leaves 7, and the 7
			// earned coins are saved.
			Assert.Equal(7, ObscuredPrefs.GetInt("STAMINA", 8));
			Assert.Equal(7, ObscuredPrefs.GetInt("Coin", 0));
		}

		[Fact]
		public void ClearingStageOneShowsVictoryAndUnlocksTheNext()
		{
			var p = Stage(0, 1);
			// Eight seconds of hits clear every wave; three seconds later time still runs, and
			// nine more bring the victory board with two stars and the next button.
			Fire(p, 8);
			Assert.Contains("timeScale 1", p.Run("wait 3", "show"));
			var s = p.Run("wait 9", "show");
			Assert.Contains("UI/Victory/Win: sprite win", s);
			Assert.Contains("UI/Victory/Summary/Star1: sprite star", s);
			Assert.Contains("UI/Victory/Summary/Star2: sprite star", s);
			Assert.Contains("UI/Victory/Buttons/BtNext", s);
			// Victory unlocks level 2 of world 0, marks level 1's first reward as given and keeps
			// the highest combo of 7.
			Assert.False(Constant.IsLockLevel(0, 2));
			Assert.True(Constant.IsFirstRewarded(0, 1));
			Assert.Equal(7, Combo.instance.highestCombo);
		}

		[Fact]
		public void BossComesOnLevelEightWithItsBarAndLasers()
		{
			var p = Stage(0, 8);
			// 100 health keeps the hero alive through the boss's attacks.
			Hero.Data.health = 100;
			var s = p.Run("wait 2.5", "show");
			// By 2.5 s the boss has come down to about y 1, and the clock starts at 03:30.
			Assert.Contains("Enemy/BOSS1: enemy at ", s);
			var boss = Object.FindObjectOfType<Boss1>();
			Assert.InRange(boss.transform.position.y, .9f, 1.1f);
			Assert.Contains("UI/InGame/BossHealth/View/Bar: sprite boss_bar", s);
			Assert.Contains("UI/InGame/Time: label \"03:30\"", s);
			Assert.Contains("UI/InGame/Time: label \"03:29\"", p.Run("wait 1.5", "show"));
			boss.GetDamage(150);
			Assert.Contains("Bar: sprite boss_bar fill 0.", p.Run("frames 1", "show"));
			// The bar's fill is the boss's heart over 300: after 150 damage it reads 0.something,
			// and the two agree to two places.
			Assert.Equal(boss.Heart / 300, BossHealthBar.instance.bar.fillAmount, 2);
			// Forces the first attack: the left laser is on at 0.6 s and off again 2.5 s later.
			boss.State = Boss1.STATE.ATTACk1;
			p.Run("wait .6");
			Assert.True(boss.laserLeft.activeSelf);
			p.Run("wait 2.5");
			Assert.False(boss.laserLeft.activeSelf);
			// A second 150 kills the boss: its bar goes and a coin drops.
			boss.GetDamage(150);
			s = p.Run("frames 1", "show");
			Assert.DoesNotContain("BossHealth/View", s);
			Assert.Contains("Enemy/Coin: sprite Coin", s);
		}
	}
}
