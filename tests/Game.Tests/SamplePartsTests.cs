// Tests: parts no scene of the game holds (Master Audio samples, light and loop effects, string cipher), each in a scene of its own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using DarkTonic.MasterAudio;
using EncryptStringSample;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SamplePartsTests
	{
		/// <summary>
		/// Each test gets its own PlayerPrefs file in the temp folder and a reset engine, so
		/// objects, scenes and saved values from one test do not reach the next.
		/// </summary>
		public SamplePartsTests()
		{
			Engine.PrefsPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".txt");
			Engine.Reset();
		}

		/// <summary>
		/// Builds the object inside Engine.Build, lets fill add its parts, registers it as a prefab
		/// under name and returns it so scenes can instantiate it; copies then carry name plus
		/// "(Clone)", which is what Live looks up.
		/// </summary>
		static GameObject Prefab(string name, Action<GameObject> fill)
		{
			GameObject g = null;
			Engine.Build(() => { g = new GameObject(name); fill(g); Engine.AddPrefab(name, g); });
			return g;
		}

		/// <summary>
		/// Every test registers its scene under the same name "Test" and loads it at once, with
		/// build as the scene's content.
		/// </summary>
		static void Scene(Action build)
		{
			Engine.AddScene("Test", build);
			Engine.LoadScene("Test");
		}

		/// <summary>
		/// A destroyed object drops out of AllObjects, so the result counts live copies only.
		/// </summary>
		static GameObject[] Live(string name) => Engine.AllObjects().Where(g => g.name == name).ToArray();

		// The samples' prefabs: a falling enemy with a 3-D collider and body, which spawns an explosion on contact.
		static GameObject Enemy()
		{
			// The explosion's particle system does not loop, so MA_DestroyFinishedParticle can
			// remove it once it ends; the enemy keeps this prefab, and its 3-D collider and
			// rigidbody let it fall and touch things.
			GameObject boom = Prefab("Explosion", g => { Make.Add<ParticleSystem>(g, p => p.loop = false); Make.Add<MA_DestroyFinishedParticle>(g); });
			return Prefab("Enemy", g => { Make.Add<MA_EnemyOne>(g, e => e.ExplosionParticlePrefab = boom); Make.Add<BoxCollider>(g); Make.Add<Rigidbody>(g); });
		}

		[Fact]
		public void SpawnerMakesOneOrTwoEnemiesEvery03To07Seconds()
		{
			GameObject enemy = Enemy();
			Scene(() => Make.Add<MA_EnemySpawner>(Make.At(Make.Obj("Spawner"), 0, 6), s => { s.Enemy = enemy; s.spawnerEnabled = true; }));
			var seen = new HashSet<GameObject>();
			// Starts at 0, so the first gap is measured from the scene's start.
			var times = new List<float> { 0 };
			for (int f = 0; f < 300; f++)
			{
				Engine.Frame();
				// HashSet.Add is true only for an object not seen before, so this counts the
				// copies that are new in this frame.
				int made = Live("Enemy(Clone)").Count(seen.Add);
				if (made == 0) continue;
				Assert.InRange(made, 1, 2);
				// Each gap between spawn frames must lie in 0.3 to 0.7 s; the lower bound sits
				// just under 0.3 for float rounding, and the upper one allows one 60-fps frame
				// late.
				Assert.InRange(Time.time - times.Last(), 0.299f, 0.7f + 1 / 60f);
				times.Add(Time.time);
			}
			// 300 frames are five seconds at 60 fps; gaps of at most 0.7 s give at least seven
			// spawns.
			Assert.True(times.Count > 6);
			// The spawner stands at y 6, so a copy below it has fallen; destroyed copies compare
			// equal to null and are skipped.
			Assert.Contains(seen, g => g != null && g.transform.position.y < 6);
		}

		[Fact]
		public void LaserDestroysTheEnemyItTouches()
		{
			GameObject enemy = Enemy(), hit = null, other = null, laser = null;
			Scene(() =>
			{
				laser = Make.Obj("Laser");
				Make.Add<MA_Laser>(laser); Make.Add<BoxCollider>(laser); Make.Add<Rigidbody>(laser);
				hit = UnityEngine.Object.Instantiate(enemy, new Vector3(0, 1.5f, 0), Quaternion.identity);
				other = UnityEngine.Object.Instantiate(enemy, new Vector3(5, 1.5f, 0), Quaternion.identity);
			});
			// The enemy at x 0 reaches the laser within 0.3 s; the one at x 5 does not.
			Engine.Wait(0.3f);
			Assert.True(hit == null && laser == null);
			Assert.True(other != null);
			Assert.Single(Live("Explosion(Clone)"));
		}

		[Fact]
		public void PlayerComesBackOneSecondAfterSwitchedOff()
		{
			GameObject player = null;
			Scene(() => { player = Make.Obj("Player"); Make.Add<MA_PlayerSpawnerControl>(Make.Obj("PlayerSpawner"), c => c.Player = player); });
			Engine.Frame();
			player.SetActive(false);
			// Still off at 0.95 s and back at 1.05 s, so the respawn delay falls between the two.
			Engine.Wait(0.95f);
			Assert.False(player.activeSelf);
			Engine.Wait(0.1f);
			Assert.True(player.activeSelf);
		}

		[Fact]
		public void FinishedParticleObjectIsDestroyed()
		{
			GameObject boom = null;
			Scene(() => { boom = Make.Obj("Explosion"); Make.Add<ParticleSystem>(boom, p => { p.loop = false; p.duration = 0.5f; p.startLifetime = 0.5f; }); Make.Add<MA_DestroyFinishedParticle>(boom); });
			// A duration and lifetime of 0.5 s each end the last particle near 1 s: alive at 0.9
			// s, gone by 1.1 s.
			Engine.Wait(0.9f);
			Assert.True(boom != null);
			Engine.Wait(0.2f);
			Assert.True(boom == null);
		}

		[Fact]
		public void LightFadesThenGoes()
		{
			Light light = null;
			Scene(() => { light = Make.Add<Light>(Make.Obj("Light")); Make.Add<lightScript>(light.gameObject); });
			Engine.Frame();
			Assert.Equal(49, light.GetComponent<lightScript>().Sqr);
			Assert.InRange(light.intensity, 6.5f, 6.9f);
			// The fade runs on game time: paused, the light stays as it is.
			Time.timeScale = 0;
			Engine.Wait(0.5f);
			Assert.InRange(light.intensity, 6.5f, 6.9f);
			// timeScale is global, so it goes back to 1 before the fade is checked and before
			// later tests run.
			Time.timeScale = 1;
			Engine.Wait(0.3f);
			Assert.InRange(light.intensity, 0.01f, 6.5f);
			Engine.Wait(0.2f);
			Assert.True(light == null);
		}

		[Fact]
		public void LoopKeepsOneEffectRenewedEachLoop()
		{
			GameObject effect = Prefab("Effect", g => { });
			Scene(() => Make.Add<loopScript>(Make.At(Make.Obj("Loop"), 2, 3), l => { l.chosenEffect = effect; l.loopTimeLimit = 1; }));
			Engine.Frame();
			GameObject first = Live("Effect(Clone)").Single();
			Assert.Equal(new Vector3(2, 3, 0), first.transform.position);
			// With loopTimeLimit 1 the first copy is gone after one second and exactly one new
			// copy stands in its place.
			Engine.Wait(1);
			Assert.True(first == null);
			Assert.Single(Live("Effect(Clone)"));
		}

		[Fact]
		public void CipherGivesBackTheTextAndRefusesAWrongPassPhrase()
		{
			const string text = "Coins: 120, gems: 7 — the save that the pass phrase locks, longer than two blocks";
			int refused = 0;
			// A wrong phrase may decrypt to other text or be refused with a
			// CryptographicException; both pass, but three tries must bring at least one refusal.
			for (int i = 0; i < 3; i++)
			{
				string secret = StringCipher.Encrypt(text, "pass phrase");
				// Two encryptions of the same text with the same phrase must differ, yet each
				// decrypts back to the text.
				Assert.NotEqual(secret, StringCipher.Encrypt(text, "pass phrase"));
				Assert.Equal(text, StringCipher.Decrypt(secret, "pass phrase"));
				try { Assert.NotEqual(text, StringCipher.Decrypt(secret, "wrong phrase")); }
				catch (CryptographicException) { refused++; }
			}
			Assert.True(refused > 0);
		}

		[Fact]
		public void ReplaceUnsafeCharsEscapesEachCharOnce()
		{
			// The ampersands that the quote escapes add are not escaped again: &quot; stays as it
			// is, never &amp;quot;.
			Assert.Equal("a &amp; &quot;b&quot; &apos;c&apos;", UtilStrings.ReplaceUnsafeChars("a & \"b\" 'c'"));
		}
	}
}
