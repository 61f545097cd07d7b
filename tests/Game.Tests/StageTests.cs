using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class StageTests
	{
		readonly ITestOutputHelper o;
		public StageTests(ITestOutputHelper o) { this.o = o; }

		static Play Stage(int world, int level, bool skip = true)
		{
			var p = new Play();
			p.Run("frames 2");
			MapDetail.selectedMap = world; MapDetail.selectedLevel = level;
			Engine.LoadScene(world > 0 ? "Map" + world : "Map");
			if (skip) p.Run("frames 1", "tap GameStart Deactive", "tap GameManager StartGame");
			return p;
		}

		[Fact]
		public void Scratch()
		{
			Play p = null;
			var sw = System.Diagnostics.Stopwatch.StartNew();
			foreach (var line in System.IO.File.ReadAllLines("/tmp/scratch/cmds.txt")) {
				var a = line.Split(' ');
				if (a[0] == "!stage") p = Stage(int.Parse(a[1]), int.Parse(a[2]), a.Length > 3);
				else if (a[0] == "!state") o.WriteLine("hp " + PlayerController.instance.Data.health + " state " + PlayerController.instance.State + " count " + Enemy.count + " kills " + Enemy.totalKill + " earned " + CoinManager.instance.EarnedCoin + " ts " + Time.timeScale);
				else if (a[0] == "!dbg") { foreach (var b in Object.FindObjectsOfType<PlayerBullet>()) o.WriteLine("bullet " + b.transform.position + " " + b.GetComponent<Collider2D>().enabled + " L" + b.gameObject.layer);
					foreach (var e in Object.FindObjectsOfType<Enemy>()) o.WriteLine("enemy " + e.transform.position + " col " + e.GetComponent<Collider2D>().enabled + " v " + e.rigid.velocity + " L" + e.gameObject.layer + " scale " + e.transform.localScale);
					o.WriteLine("shoot " + PlayerController.instance.shootPoint.position); }
				else { var r = p.Run(line); if (r.Length > 0) o.WriteLine("> " + line + "\n" + r); }
			}
			o.WriteLine("ms " + sw.ElapsedMilliseconds);
		}
	}
}
