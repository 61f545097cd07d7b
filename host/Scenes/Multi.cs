// Host: the Multi scene (online lobby): MultiControl (status, random / create room, the friends panel with one
// FriendContent row per Facebook friend, back) and PunNetworlControl, the match's scene PhotonView kept into Multi1.
using UnityEngine;
using UnityEngine.UI;
using static Host.Make;

namespace Host.Scenes
{
	static class MultiScene
	{
		public static void Build()
		{
			var pun = Obj("PunNetwork");
			var view = Add<PhotonView>(pun, v => v.viewID = 1);
			Add<PunNetworlControl>(pun, p => p.punView = view);

			var root = Obj("Multi");
			var mc = Add<MultiControl>(root);
			mc.statusTxt = Text("Status", root, "");
			Button("BtRandom", root, mc, "OnPlayRandom", "Play now");
			Button("BtCreate", root, mc, "OnCreateRoom", "Create room");
			Button("BtFriends", root, mc, "OnShowFriends", "Friends");
			Button("BtBack", root, mc, "OnBack", "Back");

			mc.joinView = Obj("JoinView", root);
			// Far enough out of view that the rows below it stay out of view too.
			Slide(mc.joinView).from = mc.joinView.transform.localPosition = new Vector3(0, 2 * OutOfView, 0);
			mc.grid = Obj("Grid", mc.joinView).transform;
			Add<UIGrid>(mc.grid.gameObject, g => { g.arrangement = UIGrid.Arrangement.Vertical; g.cellHeight = 100; });
			Button("BtClose", mc.joinView, mc, "OnHideFriends", "Close");

			// The row that MultiControl copies for each friend: avatar, name, status, and a join button shown while
			// the friend waits alone in a room.
			var row = Obj("Friend", root, false);
			Add<FriendContent>(row, f => {
				f.avatar = Add<RawImage>(Obj("Avatar", row));
				f.txtName = Text("Name", row, "");
				f.txtStatus = Text("Status", row, "");
				f.btJoin = Button("BtJoin", row, f, "JoinRoom", "Join", false);
			});
			mc.friendPrefab = row;
		}
	}
}
