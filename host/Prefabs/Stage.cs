// Host: the stage's pooled prefabs (Resources names): every enemy type the stages and bosses spawn (pool "Enemy", with Coin),
// hero and enemy bullets, muzzles and bolts (pool "Bullet"), effects and power-ups (pool "Effect"), PoolText's floating texts.
using System;
using UnityEngine;
using static Host.Make;

namespace Host.Prefabs
{
	/// <summary>
	/// Build registers each prefab with Engine.AddPrefab under the name it is loaded by. The
	/// AutoRecycle pool names used here must match the MyPool objects that Stage.Build creates.
	/// </summary>
	public static class StagePrefabs
	{
		// Layers (the stage builder sets the matrix): enemies, hero shots, enemy shots, coins and power-ups, the hero's solid body.
		public const int Foes = 8, HeroShots = 9, FoeShots = 10, Pickups = 11, HeroBody = 12;
		const float G = 2;
		/// <summary>
		/// State lists in Anim's "name[:length[:next]]" form, with the first entry as the looping
		/// default. For example, "attack:.7:xuong" plays 0.7 s and then moves to "xuong".
		/// </summary>
		static readonly string[] Ball = { "xuong", "tiepdat:.2:xuong", "trung don:.2:xuong", "attack:.7:xuong", "prepare_attack:.5:xuong" };
		static readonly string[] Fly = { "bay", "prepare_attack:1:bay", "attack:1:bay", "attacked:1:bay", "trung don:.2:bay" };
		/// <summary>
		/// "diebug:1" has a length but no next state, so it plays once and is not set to loop.
		/// </summary>
		static readonly string[] Crawl = { "bo", "prepare_attack:.8:bo", "trung don:.2:bo", "diebug:1" };

		public static void Build()
		{
			Foe<NormalEnemy>("NORMAL", .9f, G, Ball);
			Foe<NormalEnemyShot>("SHOOTING", .8f, G, Ball, e => e.shootPoint = Point(e, 0, 1));
			Foe<EnemyLinear>("LINEAR", .4f, 0, Fly);
			Foe<EnemyLinearBig>("LINEAR_BIG", .7f, 0, Fly);
			// The bite is a 1 x 5 trigger on the Foes layer, offset 2.5 down, so it covers from
			// the bat's centre to 5 units below; both children start inactive.
			Foe<BatEnemy>("BAT", .5f, 0, Fly, e => {
				e.fire = Obj("Fire", e.gameObject, false);
				e.col = Box(Obj("Bite", e.gameObject, false), 1, 5, true, Foes);
				e.col.GetComponent<BoxCollider2D>().offset = new Vector2(0, -2.5f);
			});
			Foe<BeeEnemy>("BEE", .5f, 0, Fly, e => { e.attackHint = Hint(e); e.attackPoint = Point(e, 0, -5.5f); });
			foreach (var n in new[] { "BUG", "WORM" })
				Foe<BugEnemy>(n, .6f, 0, Crawl, e => {
					// This second Animator goes on the enemy root. Foe has already set e.anim to
					// the model's Animator, so the MeshRenderer lands on the model; "openning"
					// plays 1 s and then loops "open".
					Anim(e.gameObject, "openning:1:open", "open");
					Add<MeshRenderer>(e.anim.gameObject);
					e.attackPoint = Point(e, 0, -.6f);
				});
			foreach (var n in new[] { "SMALL_BLUE", "SMALL_YELLOW", "SMALL_RED", "SMALL_PUP" })
				Foe<SmallEnemy>(n, .35f, G, Ball, e => e.jumpForce = 9);
			Foe<EnemySpawner>("SPAWNER", 1, G, Ball, e => e.shootPoint = Point(e, 0, 1));
			Foe<SquidEnemy>("SQUID", .7f, 0, Fly, e => e.attackPoint = Point(e, 0, -.8f));
			// BOSS1 to BOSS5 are all Boss1 prefabs that differ only in name.
			for (int i = 1; i <= 5; i++) Boss("BOSS" + i);
			// A single state with no length becomes a 1 s loop; destroyEff names the GroundEx
			// effect prefab built further down.
			Foe<Boss1Bullet>("Boss1Bullet", .25f, G, new[] { "batlen" }, e => e.destroyEff = "GroundEx");
			Foe<NormalEnemy>("SpawnerBullet", .9f, G, Ball);

			Pickup<CoinController>("Coin", null);
			// Every ITEM_TYPE value except MAX becomes a pickup named Powerup plus the value with
			// only its first letter capitalised, so a value ABC would give "PowerupAbc". Each
			// prefab keeps its own itemType.
			foreach (DropItem.ITEM_TYPE t in Enum.GetValues(typeof(DropItem.ITEM_TYPE)))
				if (t != DropItem.ITEM_TYPE.MAX) Pickup<DropItem>("Powerup" + t.ToString()[0] + t.ToString().Substring(1).ToLower(), d => d.itemType = t);

			foreach (var n in new[] { "RedFireBullet", "YellowFireBullet", "BlueFireBullet", "GreenFireBullet", "PurpleFireBullet", "SawBullet" })
				Shot<PlayerBullet>(n, null);
			Shot<PlayerBullet>("Missile", b => { Add<PlayerMissile>(b.gameObject); b.velocity = 8; });
			Shot<PlayerBullet>("RocketBullet", b => { b.damage = 3; b.velocity = 10; });
			Shot<PlayerBullet>("PurpleBullet", b => b.damage = 10);
			Shot<FrezeeBullet>("FrezeeBullet", null);
			foreach (var n in new[] { "EnemyBul1", "EnemyBul2", "EnemyBul3" }) Shot<EnemyBullet>(n, b => b.velocity = 4);
			Shot<EnemyBullet5>("EnemyBul5", null);
			// Muzzles and bolts return to the Bullet pool after 0.15 s. Only Lightning and
			// LightningUl pass the test below, and they get a bolt from the object itself to its
			// child End.
			foreach (var n in new[] { "RedFireMuzzleFlash", "IceMuzzle", "GreenFireMuzzleFlash", "PurpleFireMuzzleFlash", "BlueFireMuzzleFlash", "LightningMuzzle", "Lightning", "LightningUl" }) {
				var go = Recycled(n, "Bullet", .15f);
				if (n.StartsWith("Lightning") && n != "LightningMuzzle")
					Add<DigitalRuby.LightningBolt.LightningBoltScript>(go, l => { l.StartObject = go; l.EndObject = Obj("End", go); });
				Engine.AddPrefab(n, go);
			}

			// Effects return to the Effect pool after 1 s; each has one ParticleSystem on the root
			// and one on the child Sub.
			foreach (var n in new[] { "Dash", "Enemy1Die", "RocksBig", "RocksNormal", "RocksSmall", "NormalSmallEff", "NormalLargeEff", "BatEff", "BugEff",
				"IceEffect_Small", "GroundEx", "PickupExplodeYellow", "PickupExplodeBlue", "PickupExplodeGreen", "PickupExplodePurple", "healthEff", "Bubble" }) {
				var go = Recycled(n, "Effect", 1);
				Add<ParticleSystem>(go);
				Add<ParticleSystem>(Obj("Sub", go));
				Add<ParticleColor>(go);
				if (n == "Enemy1Die") Anim(go, "enemy1_die:.5");
				if (n == "IceEffect_Small") Add<IceEffect>(go);
				Engine.AddPrefab(n, go);
			}

			var coinEff = Obj("CoinEff");
			Add<CoinEffect>(coinEff);
			Engine.AddPrefab("CoinEff", coinEff);
			foreach (var n in new[] { "TextScore", "TextNoti" }) {
				var go = Obj(n);
				Add<TextScore>(go, t => t.label = Add<UILabel>(go));
				Engine.AddPrefab(n, go);
			}
		}

		// An Animator with states "name[:length[:next]]" (no length: a 1 s loop); the first is the default.
		public static Animator Anim(GameObject go, params string[] states)
		{
			var a = Add<Animator>(go);
			foreach (var s in states) {
				// Worked cases: "hit:.3:idle" gives length 0.3, no loop and next "idle"; "idle"
				// gives length 1 with a loop and no next; "die:1" gives length 1, no loop and no
				// next. The invariant culture keeps ".3" readable under any locale.
				var p = s.Split(':');
				a.AddState(p[0], p.Length > 1 ? float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture) : 1, p.Length == 1, p.Length > 2 ? p[2] : null);
			}
			return a;
		}

		public static GameObject Box(GameObject go, float w, float h, bool trigger, int layer = 0)
		{
			Add<BoxCollider2D>(go, c => { c.size = new Vector2(w, h); c.isTrigger = trigger; });
			go.layer = layer;
			return go;
		}

		static Transform Point(Component c, float x, float y) { return At(Obj("Point", c.gameObject), x, y).transform; }

		static SpriteRenderer Hint(Component c) { return Add<SpriteRenderer>(At(Obj("Hint", c.gameObject), 0, -.8f)); }

		// An enemy: tag "enemy", solid collider (the gates turn it off at spawn), body, model with its Animator, ice.
		static T Foe<T>(string name, float radius, float gravity, string[] states, Action<T> set = null) where T : Enemy
		{
			var go = Obj(name);
			go.tag = "enemy";
			go.layer = Foes;
			var rb = Add<Rigidbody2D>(go, r => r.gravityScale = gravity);
			Add<CircleCollider2D>(go, c => c.radius = radius);
			var model = Obj("Model", go);
			var e = Add<T>(go, x => {
				x.rigid = rb; x.model = model.transform; x.anim = Anim(model, states); x.ice = Obj("Ice", go, false);
				// The prefab name doubles as the enemy's type. Enum.TryParse is case-sensitive
				// here and leaves the field at its default when the name is not one of the enum's
				// values.
				Enum.TryParse(name, out x.type);
			});
			// The caller's setup runs after the body, model, Animator and ice exist, so it may use
			// e.anim and e.model.
			if (set != null) set(e);
			Engine.AddPrefab(name, go);
			return e;
		}

		// Boss1 (BOSS2-5 have no class of their own): lasers on the sweeping points, switched by Boss1Event from the model's clips.
		static void Boss(string name)
		{
			// The laser clips last 3 s, with events at 0.5 s and 2.9 s, so each laser is on for
			// 2.4 s before the clip returns to Close.
			Foe<Boss1>(name, 1.5f, 0, new[] { "Close", "Opening:.5:Open", "Open", "Closing:.5:Close", "LaserLeft:3:Close", "LaserRight:3:Close" }, b => {
				b.attackPoint1 = Point(b, 0, -1);
				foreach (var side in new[] { "Left", "Right" }) {
					var point = Obj("LaserPoint" + side, b.gameObject);
					// A 0.6 x 12 trigger centred 5 units along its point, so it spans from 1 unit
					// behind the point to 11 units ahead; it starts inactive.
					var laser = At(Box(Obj("Laser" + side, point, false), .6f, 12, true, Foes), 0, 5);
					if (side == "Left") { b.laserPointLeft = point; b.laserLeft = laser; } else { b.laserPointRight = point; b.laserRight = laser; }
					b.anim.AddEvent("Laser" + side, .5f, "StartLaser" + side);
					b.anim.AddEvent("Laser" + side, 2.9f, "EndLaser" + side);
				}
				Add<Boss1Event>(b.model.gameObject, e => e.controller = b);
			});
		}

		// A coin or power-up (tag "item": `show` gives its place): solid body that lands on the floor; the hero's trigger picks it up.
		static void Pickup<T>(string name, Action<T> set) where T : MonoBehaviour
		{
			// A solid 0.4 x 0.4 box with default gravity on the Pickups layer. That layer ignores
			// the other stage layers, so layer-0 objects such as the bounds are what stop it.
			var go = Box(Obj(name), .4f, .4f, false, Pickups);
			go.tag = "item";
			Add<Rigidbody2D>(go);
			Add<SpriteRenderer>(go, s => s.sprite = Blank(name));
			Add<T>(go, set);
			Engine.AddPrefab(name, go);
		}

		// A bullet: kinematic trigger flying along its local up.
		static void Shot<T>(string name, Action<T> set) where T : MonoBehaviour
		{
			// The side comes from the type. PlayerBullet and its subclasses go on HeroShots; any
			// other type goes on FoeShots and also returns to the Bullet pool after 6 s.
			var hero = typeof(PlayerBullet).IsAssignableFrom(typeof(T));
			var go = Box(Obj(name), .2f, .4f, true, hero ? HeroShots : FoeShots);
			Add<Rigidbody2D>(go, r => { r.isKinematic = true; r.gravityScale = 0; });
			Add<T>(go, set);
			if (!hero) Add<AutoRecycle>(go, a => { a.poolName = "Bullet"; a.existTime = 6; });
			Engine.AddPrefab(name, go);
		}

		static GameObject Recycled(string name, string pool, float time)
		{
			var go = Obj(name);
			Add<AutoRecycle>(go, a => { a.poolName = pool; a.existTime = time; });
			return go;
		}
	}
}
