// Host: the Menu scene (home screen): MenuController and its buttons, settings, update prompt, loading overlay.
using UnityEngine;
using static Host.Make;

namespace Host.Scenes
{
	static class MenuScene
	{
		/// <summary>
		/// Builds the home screen under one root and fills MenuController's fields. Panels and
		/// overlays are made first, and the buttons then point their clicks at the controller by
		/// method name.
		/// </summary>
		public static void Build()
		{
			var root = Obj("Menu");
			var menu = Add<MenuController>(root);
			var inGame = Obj("InGame", root);
			var about = Obj("About", root);
			// The tween Slide returns is not kept. About is shown by sliding rather than by
			// activation.
			Slide(about);
			Button("BtAboutBack", about, menu, "OnBackAbout", "Back");
			// Request and BackView start hidden, and the controller switches them on.
			var request = Obj("Request", root, false);
			Label("Message", request, "Log in to play with your friends");
			Button("BtLogin", request, menu, "OnMultiLogin", "Log in");
			Button("BtCancel", request, menu, "OnCancel", "Cancel");
			var backView = Obj("BackView", root, false);
			Label("Message", backView, "Press back again to quit");
			// Menu passes false here, while MapSelect passes true.
			menu.loadingController = LoadingScene.Overlay(root, false);
			menu.inGame = inGame;
			menu.about = about;
			menu.request = request;
			menu.backView = backView;
			// The avatar is a uGUI RawImage that starts hidden, and the name is a uGUI Text, both
			// inside InGame.
			menu.avatar = Add<UnityEngine.UI.RawImage>(Obj("Avatar", inGame, false));
			menu.name = Text("Name", inGame, "");
			// The start button starts hidden.
			menu.btStart = Button("BtStart", inGame, menu, "OnStart", "TAP TO START", false);
			menu.btFb = Button("BtFb", inGame, menu, "OnFbClick", "Connect");
			Button("BtAbout", inGame, menu, "OnClickAbout", "About");
			Button("BtMulti", inGame, menu, "OnMultiClick", "Multiplayer");
			Button("BtClear", inGame, menu, "Clear", "Clear data");
			Button("BtLog", inGame, menu, "OnShowLog", "Log");

			// The ConnectedFb marker is a hidden child of Setting.
			Add<SettingController>(Obj("Setting", root), s => s.connectedFb = Obj("ConnectedFb", s.gameObject, false));

			var ask = Obj("AskUpdate", root);
			// The update prompt is placed by Slide rather than hidden.
			Slide(ask);
			var au = Add<AskUpdate>(ask);
			au.title = Text("Title", ask, "");
			au.mess = Text("Message", ask, "");
			Button("BtUpdate", ask, au, "OnUpdate", "Update");
		}
	}
}
