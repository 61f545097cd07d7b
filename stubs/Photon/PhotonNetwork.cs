// Stand-in for Photon Unity Networking classic (PUN 1.x) PhotonNetwork: the client of PhotonRelay; messages are handled on the main thread, callbacks go out as Unity messages.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Talks to a PhotonRelay, either in this process or on a loopback TCP port, instead of the Photon
/// cloud. Lines from reader threads queue in inbox, PhotonHandler handles them on the main thread,
/// and callbacks go to the scene's MonoBehaviours by method name.
/// </summary>
public static class PhotonNetwork
{
	public const int MAX_VIEW_IDS = 1000;

	public static bool autoJoinLobby = true;
	// Set before ConnectUsingSettings for a room of this process only (also when the port setting is 0).
	public static bool offlineMode;
	public static bool isMessageQueueRunning = true;
	public static AuthenticationValues AuthValues;
	public static List<FriendInfo> Friends;

	public static readonly PhotonPlayer player = new PhotonPlayer { ID = -1 };
	public static string playerName
	{
		get { return player.NickName; }
		set
		{
			player.NickName = value;
			// Renaming sends hello again, which only changes the name the relay gives to later
			// joiners; unlike PUN, players already in the room are not told.
			if (connected) Hello();
		}
	}

	static PhotonHandler handler;
	static Action<string> send;
	static Action close;
	static ConcurrentQueue<string> inbox = new ConcurrentQueue<string>();
	static bool welcomed, lobby;
	static Room current;
	static int masterId, lastViewId;
	static readonly SortedDictionary<int, PhotonPlayer> players = new SortedDictionary<int, PhotonPlayer>();
	static RoomInfo[] roomList = new RoomInfo[0];
	static readonly List<KeyValuePair<GameObject, int>> instantiated = new List<KeyValuePair<GameObject, int>>();

	// A connection outlives the engine only until the engine resets (which destroys the handler).
	static bool Live
	{
		get
		{
			if (send != null && handler == null) Disconnect();
			return send != null;
		}
	}

	public static bool connected { get { return Live && welcomed; } }
	public static bool insideLobby { get { return Live && lobby; } }
	public static bool inRoom { get { return Live && current != null; } }
	public static Room room { get { return inRoom ? current : null; } }
	public static PhotonPlayer[] playerList { get { return inRoom ? players.Values.ToArray() : new PhotonPlayer[0]; } }
	public static PhotonPlayer masterClient { get { return inRoom ? Find(masterId) : null; } }
	public static bool isMasterClient { get { return inRoom && masterId == player.ID; } }

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (Live) return false;
		if (handler == null)
		{
			var go = new GameObject("PhotonMono");
			Object.DontDestroyOnLoad(go);
			handler = go.AddComponent<PhotonHandler>();
		}
		int port = Port();
		// offlineMode here still runs a room server in this process and goes through the same
		// messages and callbacks, unlike PUN's offline mode, which uses no server.
		if (offlineMode || port == 0)
		{
			var relay = new PhotonRelay();
			var box = inbox;
			var peer = relay.Attach(box.Enqueue);
			send = line => relay.Receive(peer, line);
			close = () => { };
		}
		else if (!Connect(port) && !(PhotonRelay.Listen(port) && Connect(port)) && !Connect(port))
		{
			Local("OnFailedToConnectToPhoton", "ExceptionOnConnect");
			return false;
		}
		Hello();
		return true;
	}

	static int Port()
	{
		string env = Environment.GetEnvironmentVariable("PHOTON_PORT");
		if (!string.IsNullOrEmpty(env)) return int.Parse(env);
		string path = Path.Combine(AppContext.BaseDirectory, "Photon", "photon.json");
		return File.Exists(path) ? (int)JsonNode.Parse(File.ReadAllText(path))["port"] : 5056;
	}

	static bool Connect(int port)
	{
		try
		{
			var tcp = new TcpClient();
			tcp.Connect(IPAddress.Loopback, port);
			var stream = tcp.GetStream();
			var writer = new StreamWriter(stream) { AutoFlush = true };
			var reader = new StreamReader(stream);
			var box = inbox;
			PhotonRelay.Background(() =>
			{
				try
				{
					string line;
					while ((line = reader.ReadLine()) != null) box.Enqueue(line);
				}
				finally { box.Enqueue("{\"ev\":\"lost\"}"); }
			});
			send = line => { lock (writer) writer.WriteLine(line); };
			close = tcp.Close;
			return true;
		}
		catch (SocketException) { return false; }
	}

	static void Hello() { Op("hello", new JsonObject { ["user"] = AuthValues != null && AuthValues.UserId != null ? AuthValues.UserId : playerName, ["name"] = playerName }); }

	static void Op(string op, JsonObject m)
	{
		if (!Live) { Debug.LogError("PhotonNetwork: not connected (" + op + ")"); return; }
		m["op"] = op;
		try { send(m.ToJsonString()); }
		catch (Exception) { inbox.Enqueue("{\"ev\":\"lost\"}"); }
	}

	// A callback delivered through the queue, on the next frame.
	static void Local(string callback, string arg = null) { inbox.Enqueue(new JsonObject { ["ev"] = "call", ["name"] = callback, ["arg"] = arg }.ToJsonString()); }

	public static void Disconnect() { Close(null); }

	static void Close(string failure)
	{
		if (send == null) return;
		bool wasInRoom = current != null;
		close();
		send = null;
		LeftRoom();
		welcomed = lobby = false;
		inbox = new ConcurrentQueue<string>();
		if (handler == null) return;
		if (failure != null) Local("OnConnectionFail", failure);
		if (wasInRoom) Local("OnLeftRoom");
		Local("OnDisconnectedFromPhoton");
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) { return JoinOp("create", roomName, roomOptions); }
	public static bool JoinRoom(string roomName) { return JoinOp("join", roomName, null); }
	public static bool JoinRandomRoom() { return JoinOp("random", null, null); }

	static bool JoinOp(string op, string roomName, RoomOptions options)
	{
		if (!connected || inRoom) return false;
		options = options ?? new RoomOptions();
		Op(op, new JsonObject { ["room"] = roomName, ["max"] = options.MaxPlayers, ["open"] = options.IsOpen, ["visible"] = options.IsVisible });
		return true;
	}

	public static bool LeaveRoom()
	{
		if (!inRoom) return false;
		Op("leave", new JsonObject());
		return true;
	}

	public static bool FindFriends(string[] friendsToFind)
	{
		if (!connected) return false;
		Op("friends", new JsonObject { ["ids"] = new JsonArray(friendsToFind.Select(f => (JsonNode)f).ToArray()) });
		return true;
	}

	public static RoomInfo[] GetRoomList() { return roomList; }

	public static PhotonPlayer Find(int id)
	{
		PhotonPlayer p;
		return players.TryGetValue(id, out p) ? p : null;
	}

	/// <summary>
	/// Unlike PUN, the instantiation is not cached on the server, so players who join the room
	/// later never receive it.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		if (!inRoom) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room."); return null; }
		var prefab = Resources.Load(prefabName) as GameObject;
		if (prefab == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Not found in Resources."); return null; }
		var ids = new JsonArray();
		foreach (var v in prefab.GetComponentsInChildren<PhotonView>(true))
		{
			lastViewId = lastViewId % (MAX_VIEW_IDS - 1) + 1;
			ids.Add(player.ID * MAX_VIEW_IDS + lastViewId);
		}
		var body = new JsonObject
		{
			["k"] = "inst", ["prefab"] = prefabName, ["group"] = group, ["views"] = ids,
			["pos"] = new JsonArray(position.x, position.y, position.z), ["rot"] = new JsonArray(rotation.x, rotation.y, rotation.z, rotation.w)
		};
		Op("send", new JsonObject { ["to"] = "others", ["body"] = body });
		return Spawn(body, player.ID);
	}

	// As PUN: the prefab's views get their ids before it is cloned, so Awake already knows isMine.
	static GameObject Spawn(JsonNode body, int owner)
	{
		var prefab = Resources.Load((string)body["prefab"]) as GameObject;
		if (prefab == null) return null;
		var views = prefab.GetComponentsInChildren<PhotonView>(true);
		var ids = body["views"].AsArray();
		var p = body["pos"].AsArray();
		var r = body["rot"].AsArray();
		GameObject go;
		try
		{
			for (int i = 0; i < views.Length && i < ids.Count; i++) views[i].viewID = (int)ids[i];
			go = Object.Instantiate(prefab, new Vector3((float)p[0], (float)p[1], (float)p[2]), new Quaternion((float)r[0], (float)r[1], (float)r[2], (float)r[3]));
		}
		finally
		{
			foreach (var v in views) v.viewID = 0;
		}
		instantiated.Add(new KeyValuePair<GameObject, int>(go, owner));
		var info = new PhotonMessageInfo(Find(owner), Time.time, go.GetComponent<PhotonView>());
		foreach (var mb in go.GetComponents<MonoBehaviour>()) Call(mb, "OnPhotonInstantiate", new object[] { info });
		return go;
	}

	// As PUN's OnSerialize for an observed Transform: the owner sends its views' position and rotation about ten times a second.
	internal static void SendObserved()
	{
		if (!inRoom || Time.frameCount % 6 != 0) return;
		foreach (var v in Object.FindObjectsOfType<PhotonView>())
		{
			var t = v.observed as Transform;
			if (t == null || !v.isMine) continue;
			Vector3 p = t.position;
			Quaternion r = t.rotation;
			Op("send", new JsonObject { ["to"] = "others", ["body"] = new JsonObject { ["k"] = "sync", ["view"] = v.viewID, ["pos"] = new JsonArray(p.x, p.y, p.z), ["rot"] = new JsonArray(r.x, r.y, r.z, r.w) } });
		}
	}

	internal static void RPC(PhotonView view, string methodName, PhotonTargets target, object[] parameters)
	{
		if (!inRoom) { Debug.LogWarning("RPCs can only be sent and received by clients in a room! (" + methodName + ")"); return; }
		var args = new JsonArray();
		foreach (object a in parameters ?? new object[0])
		{
			// Only null, strings, booleans, integer and floating types and enums can be sent;
			// anything else PUN would serialize, such as a Vector3 or an array, throws here.
			if (a == null || a is string || a is bool || a is int || a is float || a is double || a is long || a is short || a is byte) args.Add(JsonSerializer.SerializeToNode(a));
			else if (a is Enum) args.Add(Convert.ToInt64(a));
			else throw new ArgumentException("PhotonNetwork stand-in: cannot send an RPC argument of type " + a.GetType());
		}
		var body = new JsonObject { ["k"] = "rpc", ["view"] = view.viewID, ["obj"] = view.gameObject.name, ["method"] = methodName, ["args"] = args };
		string to = target == PhotonTargets.AllViaServer || target == PhotonTargets.AllBufferedViaServer ? "all" : target == PhotonTargets.MasterClient && !isMasterClient ? "master" : "others";
		// Buffered targets are not buffered, since the relay keeps nothing: AllBuffered acts as
		// All, and AllBufferedViaServer as AllViaServer.
		if (target == PhotonTargets.All || target == PhotonTargets.AllBuffered || (target == PhotonTargets.MasterClient && isMasterClient))
			ExecuteRpc(body, player.ID);
		if (target != PhotonTargets.MasterClient || to == "master")
			Op("send", new JsonObject { ["to"] = to, ["body"] = body });
	}

	static void ExecuteRpc(JsonNode body, int sender)
	{
		int id = (int)body["view"];
		string method = (string)body["method"];
		var view = Object.FindObjectsOfType<PhotonView>().FirstOrDefault(v => v.viewID == id && (id != 0 || v.gameObject.name == (string)body["obj"]));
		if (view == null) { Debug.LogWarning("Received RPC \"" + method + "\" for viewID " + id + " but this PhotonView does not exist!"); return; }
		var args = body["args"].AsArray();
		var info = new PhotonMessageInfo(Find(sender), Time.time, view);
		bool found = false;
		foreach (var mb in view.GetComponents<MonoBehaviour>())
		{
			// Any instance method of that name on the script or a base class below MonoBehaviour
			// is called, whether or not it has the PunRPC attribute that PUN requires.
			var m = Method(mb, method);
			if (m == null) continue;
			found = true;
			var ps = m.GetParameters();
			bool withInfo = ps.Length == args.Count + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo);
			if (ps.Length != args.Count && !withInfo) { Debug.LogError("RPC " + method + " has " + ps.Length + " parameters, got " + args.Count); continue; }
			var values = new object[ps.Length];
			for (int i = 0; i < args.Count; i++) values[i] = Arg(args[i], ps[i].ParameterType);
			if (withInfo) values[ps.Length - 1] = info;
			m.Invoke(mb, values);
		}
		if (!found) Debug.LogError("PhotonView with ID " + id + " has no method \"" + method + "\"");
	}

	static object Arg(JsonNode n, Type t)
	{
		if (n == null) return null;
		var kind = n.GetValueKind();
		if (kind == JsonValueKind.String) return (string)n;
		if (kind != JsonValueKind.Number) return (bool)n;
		double d = (double)n;
		if (t.IsEnum) return Enum.ToObject(t, (long)d);
		// A number for an object parameter comes back as int when its JSON text has no point or
		// exponent, else as float: a float 2 is written as 2 and arrives as int 2, and a long 5
		// arrives as int 5.
		if (t == typeof(object)) return d == Math.Floor(d) && n.ToJsonString().IndexOfAny(new[] { '.', 'e', 'E' }) < 0 ? (object)(int)d : (float)d;
		return Convert.ChangeType(d, t);
	}

	static MethodInfo Method(object target, string name)
	{
		for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			if (m != null) return m;
		}
		return null;
	}

	static void Call(object target, string name, object[] args)
	{
		var m = Method(target, name);
		if (m != null) m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
	}

	// PUN's SendMonoMessage: every MonoBehaviour with the method gets the callback.
	static void Callback(string name, params object[] args)
	{
		foreach (var mb in Object.FindObjectsOfType<MonoBehaviour>()) Call(mb, name, args);
	}

	static void LeftRoom()
	{
		foreach (var e in instantiated) if (e.Key != null) Object.Destroy(e.Key);
		instantiated.Clear();
		current = null;
		players.Clear();
		player.ID = -1;
	}

	static PhotonPlayer Player(JsonNode n)
	{
		int actor = (int)n["actor"];
		var p = actor == you ? player : new PhotonPlayer { NickName = (string)n["name"] };
		p.ID = actor;
		p.UserId = (string)n["user"];
		return players[actor] = p;
	}

	static int you;

	// Runs from PhotonHandler.Update on the main thread.
	internal static void Dispatch()
	{
		string line;
		while (isMessageQueueRunning && inbox.TryDequeue(out line))
		{
			var m = JsonNode.Parse(line).AsObject();
			switch ((string)m["ev"])
			{
				case "call":
					string arg = (string)m["arg"];
					if (arg == null) Callback((string)m["name"]);
					else Callback((string)m["name"], Enum.Parse<DisconnectCause>(arg));
					break;
				case "welcome":
					you = (int)m["actor"];
					if (welcomed) break;
					welcomed = true;
					Callback("OnConnectedToPhoton");
					lobby = autoJoinLobby;
					Callback(lobby ? "OnJoinedLobby" : "OnConnectedToMaster");
					break;
				case "rooms":
					roomList = m["list"].AsArray().Select(r => new RoomInfo { Name = (string)r["name"], PlayerCount = (int)r["count"], MaxPlayers = (byte)(int)r["max"], IsOpen = (bool)r["open"], IsVisible = true }).ToArray();
					if (insideLobby) Callback("OnReceivedRoomListUpdate");
					break;
				case "friends":
					Friends = m["list"].AsArray().Select(f => new FriendInfo { UserId = (string)f["id"], IsOnline = (bool)f["online"], Room = (string)f["room"] }).ToList();
					Callback("OnUpdatedFriendList");
					break;
				case "joined":
					players.Clear();
					foreach (var p in m["players"].AsArray()) Player(p);
					current = new Room { Name = (string)m["room"], MaxPlayers = (byte)(int)m["max"], IsOpen = true, IsVisible = true };
					masterId = (int)m["master"];
					lobby = false;
					if ((bool)m["created"]) Callback("OnCreatedRoom");
					Callback("OnJoinedRoom");
					break;
				case "enter":
					if (current == null) break;
					Callback("OnPhotonPlayerConnected", Player(m["player"]));
					break;
				case "exit":
					if (current == null) break;
					int gone = (int)m["actor"];
					var left = Find(gone);
					players.Remove(gone);
					foreach (var e in instantiated.Where(e => e.Value == gone).ToList())
					{
						if (e.Key != null) Object.Destroy(e.Key);
						instantiated.Remove(e);
					}
					bool switched = masterId != (int)m["master"];
					masterId = (int)m["master"];
					if (left != null) Callback("OnPhotonPlayerDisconnected", left);
					if (switched) Callback("OnMasterClientSwitched", masterClient);
					break;
				case "left":
					LeftRoom();
					Callback("OnLeftRoom");
					lobby = autoJoinLobby;
					Callback(lobby ? "OnJoinedLobby" : "OnConnectedToMaster");
					if (lobby) Callback("OnReceivedRoomListUpdate");
					break;
				case "fail":
					string op = (string)m["op"];
					Callback(op == "create" ? "OnPhotonCreateRoomFailed" : op == "join" ? "OnPhotonJoinRoomFailed" : "OnPhotonRandomJoinFailed", new object[] { new object[] { (short)(int)m["code"], (string)m["msg"] } });
					break;
				case "lost":
					Close("DisconnectByServer");
					break;
				case "msg":
					if (current == null) break;
					var body = m["body"];
					int from = (int)m["from"];
					switch ((string)body["k"])
					{
						case "rpc": ExecuteRpc(body, from); break;
						case "inst": Spawn(body, from); break;
						case "sync":
							var synced = Object.FindObjectsOfType<PhotonView>().FirstOrDefault(v => v.viewID == (int)body["view"]);
							var st = synced != null ? synced.observed as Transform : null;
							if (st == null) break;
							var sp = body["pos"].AsArray();
							var sr = body["rot"].AsArray();
							st.position = new Vector3((float)sp[0], (float)sp[1], (float)sp[2]);
							st.rotation = new Quaternion((float)sr[0], (float)sr[1], (float)sr[2], (float)sr[3]);
							break;
					}
					break;
			}
		}
	}
}

class PhotonHandler : MonoBehaviour
{
	void Update() { PhotonNetwork.Dispatch(); PhotonNetwork.SendObserved(); }
}
