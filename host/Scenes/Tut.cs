// Host: the Tut scene (first launch): a stage (Stage.Build) without the countdown, driven by TutorialManager: its dialog,
// the move hints on the move buttons (BtTut), two markers (TutMission1 + MissionPoint), the special hint, VictoryTut.
using UnityEngine;
using static Host.Make;
using static Host.Prefabs.StagePrefabs;

namespace Host.Scenes
{
	static class TutScene
	{
		public static void Build()
		{
			// First, as the project's script order has it: TutorialManager picks the stage before GameManager reads it.
			var tm = Add<TutorialManager>(Obj("TutorialManager"));
			// Tut's own music set (LoadingController destroyed the menu's on the way in and destroys this one on the way out).
			Object.Instantiate(Resources.Load("AudioPlay1"));
			var s = Stage.Build("Tut");
			Object.DestroyImmediate(GameObject.Find("GameStart"));

			var talk = Obj("TalkDialog", s.ui, false);
			tm.dialog = Add<TalkDialog>(talk, t => { t.dialogBg = Sprite("Bg", talk, "dialog"); t.dialogTxtLabel = Label("Text", talk, ""); });
			tm.specialTut = Sprite("SpecialTut", s.ingame, "hand", false).gameObject;
			var left = Sprite("HintLeft", s.ingame, "arrow_left").gameObject;
			var right = Sprite("HintRight", s.ingame, "arrow_right").gameObject;
			foreach (var n in new[] { "BtLeft", "BtRight" })
				tm.btTut = Add<BtTut>(GameObject.Find(n), b => { b.btLeft = left; b.btright = right; });

			var mission = Add<TutMission1>(Obj("TutMission"));
			var at = s.hero.transform.position;
			mission.points = new[] { Marker("MarkerLeft", at.x - 2.5f, at.y, mission), Marker("MarkerRight", at.x + 2.5f, at.y, mission) };

			var win = Obj("VictoryTut", s.ui, false);
			Label("Title", win, "Tutorial complete!");
			Sprite("Gun", win, "gun_ICE");
			var vt = Add<VictoryTut>(win, v => v.coinTxt = Label("Coins", win, ""));
			Button("BtHome", win, vt, "OnHomeClick", "Home");
			s.game.victoryTut = win;
		}

		// A marker at the hero's height, 2.5 to his side: the hero's trigger reaching it calls TutMission1.OnCheck.
		static GameObject Marker(string name, float x, float y, TutMission1 mission)
		{
			var go = At(Box(Obj(name), 1, 2, true), x, y);
			Add<SpriteRenderer>(go, r => r.sprite = Blank("marker"));
			Add<MissionPoint>(go, p => p.controller = mission);
			return go;
		}
	}
}
