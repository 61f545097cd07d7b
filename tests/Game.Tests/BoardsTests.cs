using System;
using System.IO;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class BoardsTests
	{
		readonly ITestOutputHelper o;
		public BoardsTests(ITestOutputHelper o) { this.o = o; }

		[Fact]
		public void Scratch()
		{
			var w = new StringWriter(); var old = Console.Out; Console.SetOut(w);
			try {
			var p = new Play();
			PlayerPrefs.SetInt("firsttime", 1); PlayerPrefs.SetInt("MapTut", 1); PlayerPrefs.SetInt("TutDetail", 1);
			o.WriteLine(p.Run("wait 3"));
			o.WriteLine("isInit " + DeviceStatistics.isInit);
			DeviceStatistics.instance.PushStage(0, 1, 1234, 50, 7);
			o.WriteLine(p.Run("tap BtStart", "wait 2", "tap World1/Content/BtPlay", "wait 3", "show"));
			foreach (var s in UnityEngine.Object.FindObjectsOfType<ScoreItem>()) o.WriteLine("item " + s.name + " " + s.score.text + " " + s.gameObject.activeInHierarchy+ " " + s.transform.position);
			} finally { Console.SetOut(old); o.WriteLine(w.ToString()); }
		}
	}
}
