// Stand-in for Photon Unity Networking classic (PUN 1.x): views, players, rooms, options and callback base classes.
using System;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public enum DisconnectCause { ExceptionOnConnect, DisconnectByServer }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonView : Photon.MonoBehaviour
{
	public int viewIdField;
	// The component whose state the owner sends to the others (a Transform: position and rotation).
	public Component observed;
	public int viewID { get { return viewIdField; } set { viewIdField = value; } }
	public int ownerId { get { return viewIdField / PhotonNetwork.MAX_VIEW_IDS; } }
	public bool isSceneView { get { return ownerId == 0; } }
	public PhotonPlayer owner { get { return PhotonNetwork.Find(ownerId); } }
	// Scene views belong to the master client.
	public bool isMine { get { return ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID; } }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, target, parameters);
	}
}

public class PhotonPlayer
{
	public int ID { get; internal set; }
	public string NickName { get; set; }
	public string name { get { return NickName; } set { NickName = value; } }
	public string UserId { get; internal set; }
	public bool IsLocal { get; internal set; }
	public bool isLocal { get { return IsLocal; } }
	public bool IsMasterClient { get { return PhotonNetwork.inRoom && PhotonNetwork.masterClient == this; } }
	public bool isMasterClient { get { return IsMasterClient; } }
	public override string ToString() { return "#" + ID + " '" + NickName + "'"; }
}

public class RoomInfo
{
	public string Name { get; internal set; }
	public virtual int PlayerCount { get; internal set; }
	public byte MaxPlayers { get; internal set; }
	public bool IsOpen { get; internal set; }
	public bool IsVisible { get; internal set; }
	public string name { get { return Name; } }
	public int playerCount { get { return PlayerCount; } }
	public byte maxPlayers { get { return MaxPlayers; } }
}

public class Room : RoomInfo
{
	public override int PlayerCount { get { return PhotonNetwork.playerList.Length; } }
}

public class RoomOptions
{
	public byte MaxPlayers;
	public bool IsOpen = true, IsVisible = true;
	public byte maxPlayers { get { return MaxPlayers; } set { MaxPlayers = value; } }
	public bool isOpen { get { return IsOpen; } set { IsOpen = value; } }
	public bool isVisible { get { return IsVisible; } set { IsVisible = value; } }
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}

public class AuthenticationValues
{
	public string UserId { get; set; }
	public AuthenticationValues() { }
	public AuthenticationValues(string userId) { UserId = userId; }
}

public class FriendInfo
{
	public string UserId { get; internal set; }
	public string Name { get { return UserId; } }
	public bool IsOnline { get; internal set; }
	public string Room { get; internal set; }
	public bool IsInRoom { get { return IsOnline && !string.IsNullOrEmpty(Room); } }
}

public struct PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly PhotonView photonView;
	public readonly double timestamp;
	public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
	{
		sender = player;
		this.timestamp = timestamp;
		photonView = view;
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}

	// The callbacks PhotonNetwork delivers as Unity messages.
	public class PunBehaviour : MonoBehaviour
	{
		public virtual void OnConnectedToPhoton() { }
		public virtual void OnConnectedToMaster() { }
		public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) { }
		public virtual void OnConnectionFail(DisconnectCause cause) { }
		public virtual void OnDisconnectedFromPhoton() { }
		public virtual void OnJoinedLobby() { }
		public virtual void OnReceivedRoomListUpdate() { }
		public virtual void OnUpdatedFriendList() { }
		public virtual void OnCreatedRoom() { }
		public virtual void OnJoinedRoom() { }
		public virtual void OnLeftRoom() { }
		public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg) { }
		public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg) { }
		public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
		public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
		public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
		public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient) { }
		public virtual void OnPhotonInstantiate(PhotonMessageInfo info) { }
	}
}
