using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Multi lobby: connects to Photon under the player's Facebook id, lists the Facebook friends (FriendContent rows
/// whose status Photon reports), and finds or opens a room; PunNetworlControl takes over once two are in.
/// </summary>
public class MultiControl : MonoBehaviour
{
	public static MultiControl instance;
	public GameObject joinView;
	public Transform grid;
	public GameObject friendPrefab;
	public UnityEngine.UI.Text statusTxt;
	List<string> friendIds = new List<string>();
	bool inLobby;

	void Start()
	{
		instance = this;
		string id = FacebookManager.player != null ? FacebookManager.player.userID : DeviceStatistics.androidID;
		PhotonNetwork.AuthValues = new AuthenticationValues(id);
		PhotonNetwork.playerName = id;
		if (!PhotonNetwork.connected)
			PhotonNetwork.ConnectUsingSettings("1.0");
		statusTxt.text = "Connecting...";
		if (FB.IsLoggedIn)
			FB.API("/me/friends?fields=id,first_name,picture", HttpMethod.GET, OnFriends);
		// Friends' status is asked again every few seconds while in the lobby.
		InvokeRepeating("FindFriends", 1f, 5f);
	}

	void OnFriends(IGraphResult result)
	{
		object data;
		if (result.Error != null || !result.ResultDictionary.TryGetValue("data", out data))
			return;
		foreach (object friend in (List<object>)data)
		{
			GameObject row = Instantiate(friendPrefab);
			row.transform.SetParent(grid, false);
			row.SetActive(true);
			row.GetComponent<FriendContent>().Init(friend);
			friendIds.Add(((Dictionary<string, object>)friend)["id"] as string);
		}
		FindFriends();
	}

	void FindFriends()
	{
		if (inLobby && friendIds.Count > 0)
			PhotonNetwork.FindFriends(friendIds.ToArray());
	}

	void OnJoinedLobby()
	{
		inLobby = true;
		statusTxt.text = "Online";
		FindFriends();
	}

	void OnJoinedRoom()
	{
		inLobby = false;
		statusTxt.text = PhotonNetwork.playerList.Length > 1 ? "Starting..." : "Waiting for a player...";
	}

	void OnPhotonRandomJoinFailed(object[] codeAndMsg)
	{
		PhotonNetwork.CreateRoom(null, new RoomOptions() { MaxPlayers = 2 }, null);
	}

	public void OnPlayRandom()
	{
		statusTxt.text = "Finding a player...";
		PhotonNetwork.JoinRandomRoom();
	}

	// A room named after the player, so friends see it and can join from their list.
	public void OnCreateRoom()
	{
		PhotonNetwork.CreateRoom(PhotonNetwork.playerName, new RoomOptions() { MaxPlayers = 2 }, null);
	}

	public void OnShowFriends()
	{
		joinView.GetComponent<TweenPosition>().PlayForward();
	}

	public void OnHideFriends()
	{
		joinView.GetComponent<TweenPosition>().PlayReverse();
	}

	public void OnBack()
	{
		PhotonNetwork.Disconnect();
		if (PunNetworlControl.instance != null)
			Destroy(PunNetworlControl.instance.gameObject);
		Application.LoadLevel("Menu");
	}
}
