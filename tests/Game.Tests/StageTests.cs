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
			var p = Stage(0, 1, false); o.WriteLine("pools " + (typeof(MyPool).GetField("pools", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Static).GetValue(null) == null) + " combo " + (Constant.comboRate == null) + " ti " + (typeof(MyPool).TypeInitializer != null));
			var sw = System.Diagnostics.Stopwatch.StartNew();
			o.WriteLine(p.Run("wait 3", "show"));
			o.WriteLine(p.Run("wait 5", "keydown RightArrow", "wait 1", "keyup RightArrow", "wait 2", "show"));
			o.WriteLine("ms " + sw.ElapsedMilliseconds);
		}
	}
}
