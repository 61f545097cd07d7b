// Host: the Multi1 scene (the versus stage, world 1 stage 10): a stage (Stage.Build) whose hero comes from the HeroMulti
// prefab once both players are ready (GameNetwork), with no countdown until the master's StartWave (GameStartMulti),
// and PlayerSpawn's opponent HUD: avatars, hearts, the icons of the enemies sent, the warning, the opponent's chat.
using UnityEngine;
using static Host.Make;
using static Host.Prefabs.StagePrefabs;

namespace Host.Scenes
{
	// The warning's clip: the text shows while NotyText plays and is faded out at its end (its curves, as events).
	public class NotyText : MonoBehaviour
	{
		void Fade(float alpha) { GetComponent<UIWidget>().alpha = alpha; }
	}

	static class Multi1Scene
	{
		public static void Build()
		{
			var s = Stage.Build("Multi1");
			// GameNetwork puts the heroes at y -2.73: the floor and the ground gates come up to them.
			var lift = Vector3.up * (-2.73f - s.hero.transform.position.y);
			foreach (var n in new[] { "Bound_down", "GateDownLeft", "GateDownRight" }) GameObject.Find(n).transform.position += lift;
			Object.DestroyImmediate(s.hero.gameObject);
			var start = GameObject.Find("GameStart");
			var gs = start.GetComponent<GameStart>();
			Object.DestroyImmediate(gs);
			Add<GameStartMulti>(start, g => { g.countDown = gs.countDown; g.progress = gs.progress; g.missionText = gs.missionText; });
			// The match's length: GameManager reads none for Multi1, so the scene holds the stage's (world 1 stage 10).
			s.game.clearTime = GameData.Instance.listWorld[0].listStage[9].timePlay;
			// No continue in a match: a fall is the end.
			s.game.askBoard = null;

			var net = Obj("GameNetwork");
			Add<PhotonView>(net, v => v.viewID = 2);
			Add<GameNetwork>(net);

			// Kept active to the end: it reports our game over or victory to the other player.
			var hud = Obj("Opponent", s.ingame);
			Add<PlayerSpawn>(Obj("PlayerSpawn", s.ui), p => {
				var warning = Label("Warning", null, "WARNING!", false).gameObject;
				p.anim = Anim(warning, "hidden", "NotyText:1.5:hidden");
				Add<NotyText>(warning);
				p.anim.AddEvent("NotyText", 0, "Fade", 1f);
				p.anim.AddEvent("NotyText", 1.5f, "Fade", 0f);
				p.listHero = new Sprite[8];
				for (int i = 0; i < 8; i++) p.listHero[i] = Blank("hero_" + (PlayerData.TYPE)i);
				p.image = Image("OpponentHero", hud, "");
				p.player1Ava = Add<UI2DSprite>(Obj("MyAvatar", hud));
				p.player2Ava = Add<UI2DSprite>(At(Obj("OpponentAvatar", hud), 500, 300));
				var hearts = Obj("OpponentHearts", hud);
				for (int i = 1; i <= 6; i++) Sprite("Heart" + i, hearts, "heart", false);
				p.enemyGridHeart = Add<UIGrid>(hearts);
				var chat = At(Obj("OpponentChat", hud, false), 400, 250);
				p.enemyChat = Add<ChatDialog>(chat, c => { c.dialogBg = Sprite("Bg", chat, "chat"); c.dialogTxtLabel = Label("Text", chat, "", false); });
				p.bugParent = Obj("SentEnemies", hud);
				var icon = Obj("BugIcon", hud, false);
				Add<BugIcon>(icon, b => b.image = Add<UISprite>(icon));
				p.bugIcon = icon;
			});
		}
	}
}
