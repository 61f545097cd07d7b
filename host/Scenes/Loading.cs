// Host: the Loading scene (tips while the next scene loads) and the loading overlay every scene holds.
using UnityEngine;
using static Host.Make;

namespace Host.Scenes
{
	static class LoadingScene
	{
		public static void Build()
		{
			var lc = Overlay(null, true);
			var tips = new GameObject[3];
			for (int i = 0; i < tips.Length; i++) tips[i] = Sprite("Tip" + (i + 1), lc.gameObject, "tip" + (i + 1), false).gameObject;
			lc.tips = tips;
			Add<LoadingTips>(Obj("TipText", lc.gameObject), t => t.txt = Add<UnityEngine.UI.Text>(t.gameObject));
		}

		// The curtain: LoadingController + LoadingAnim + an Animator whose clips fire the events
		// (loading_close -> ActiveLoad, loading_open -> Deactive at their end; 'loading' ~0.5 s).
		public static LoadingController Overlay(GameObject parent, bool active)
		{
			var go = Obj("Loading", parent, active);
			var anim = Add<Animator>(go);
			anim.AddState("loading", 0.5f, false, "closed");
			anim.AddState("closed", 1f, true);
			anim.AddState("loading_close", 0.5f, false, "closed");
			anim.AddState("loading_open", 0.5f, false, "closed");
			anim.AddEvent("loading_close", 0.5f, "ActiveLoad");
			anim.AddEvent("loading_open", 0.5f, "Deactive");
			Add<LoadingAnim>(go);
			return Add<LoadingController>(go, c => { c.anim = anim; c.progress = Image("Progress", go, "loading_bar"); });
		}
	}
}
