// Host: the first scene: Splash (loads the tables, goes to Menu) and the persistent managers.
using UnityEngine;
using static Host.Make;

namespace Host.Scenes
{
	static class SplashScene
	{
		public static void Build()
		{
			Add<Splash>(Obj("Splash"));
			// One object for the managers; FacebookManager keeps it across scenes (DontDestroyOnLoad).
			var m = Obj("Managers");
			Add<Languagemanager>(m);
			Add<GoogleAnalyticsV3>(m);
			Add<FacebookManager>(m);
			Add<DeviceStatistics>(m);
			Add<IapManager>(m);
			Add<NetWorkControl>(m);
			Add<AdManager>(m);
			Add<DebuggerWindow>(m, d => { d.enabled = false; d.text = Label("Log", m, "", false); });
			Object.Instantiate(Resources.Load("AudioMenu"));
		}
	}
}
