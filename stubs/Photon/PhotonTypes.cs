// Stand-in for Photon Unity Networking classic (PUN 1.x): views, players, rooms and options.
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
	/// <summary>
	/// ownerId is worked out from viewID on every read and cannot be set, so it follows no transfer
	/// of ownership; in PUN it is a field that TransferOwnership changes.
	/// </summary>
	public int ownerId { get { return viewIdField / PhotonNetwork.MAX_VIEW_IDS; } }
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
}

public class Room : RoomInfo
{
	public override int PlayerCount { get { return PhotonNetwork.playerList.Length; } }
}

public class RoomOptions
{
	public byte MaxPlayers;
	public bool IsOpen = true, IsVisible = true;
}

public class TypedLobby { }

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
	/// <summary>
	/// Adds nothing to UnityEngine.MonoBehaviour in this stub; in PUN it also gives a photonView
	/// property.
	/// </summary>
	public class MonoBehaviour : UnityEngine.MonoBehaviour { }
}
