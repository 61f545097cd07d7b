// Stand-in for the Photon cloud (PUN classic's server side): a relay of rooms and messages, in memory or on the loopback (TCP, one JSON message a line).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;

/// <summary>
/// Keeps rooms and peers in memory under one lock and forwards each peer's messages as JSON lines.
/// Unlike the Photon server, it caches no events or room properties, and each connection gets its
/// actor number once, not per room.
/// </summary>
class PhotonRelay
{
	internal class Peer
	{
		public int actor;
		public string user, name;
		public RelayRoom room;
		public Action<string> send;
	}

	internal class RelayRoom
	{
		public string name;
		public int max, master;
		public bool open = true, visible = true;
		public List<Peer> peers = new List<Peer>();
	}

	readonly object gate = new object();
	readonly List<Peer> peers = new List<Peer>();
	readonly Dictionary<string, RelayRoom> rooms = new Dictionary<string, RelayRoom>();
	int lastActor;

	// Serves the loopback port from this process; false when the port is taken.
	internal static bool Listen(int port)
	{
		TcpListener listener;
		try
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
		}
		catch (SocketException) { return false; }
		var relay = new PhotonRelay();
		Background(() =>
		{
			while (true)
			{
				var client = listener.AcceptTcpClient();
				Background(() => relay.Serve(client));
			}
		});
		return true;
	}

	internal static void Background(Action run) { new Thread(() => { try { run(); } catch (Exception) { } }) { IsBackground = true }.Start(); }

	void Serve(TcpClient client)
	{
		var stream = client.GetStream();
		var writer = new StreamWriter(stream) { AutoFlush = true };
		var reader = new StreamReader(stream);
		var peer = Attach(line => { try { writer.WriteLine(line); } catch (Exception) { } });
		try
		{
			string line;
			while ((line = reader.ReadLine()) != null) Receive(peer, line);
		}
		catch (Exception) { }
		lock (gate)
		{
			Leave(peer);
			peers.Remove(peer);
		}
		client.Close();
	}

	internal Peer Attach(Action<string> send)
	{
		lock (gate)
		{
			var peer = new Peer { actor = ++lastActor, send = send };
			peers.Add(peer);
			return peer;
		}
	}

	internal void Receive(Peer peer, string line)
	{
		lock (gate)
		{
			var m = JsonNode.Parse(line).AsObject();
			switch ((string)m["op"])
			{
				case "hello":
					peer.user = (string)m["user"];
					peer.name = (string)m["name"];
					Send(peer, new JsonObject { ["ev"] = "welcome", ["actor"] = peer.actor });
					Send(peer, RoomList());
					break;
				case "friends":
					var list = new JsonArray();
					foreach (var id in m["ids"].AsArray().Select(n => (string)n))
					{
						var friend = peers.FirstOrDefault(p => p.user == id && p.room != null) ?? peers.FirstOrDefault(p => p.user == id);
						list.Add(new JsonObject { ["id"] = id, ["online"] = friend != null, ["room"] = friend?.room?.name ?? "" });
					}
					Send(peer, new JsonObject { ["ev"] = "friends", ["list"] = list });
					break;
				case "create":
				case "join":
				case "random":
					Join(peer, m);
					break;
				case "leave":
					Leave(peer);
					Send(peer, new JsonObject { ["ev"] = "left" });
					break;
				case "send":
					if (peer.room == null) break;
					string to = (string)m["to"];
					var msg = new JsonObject { ["ev"] = "msg", ["from"] = peer.actor, ["body"] = m["body"].DeepClone() };
					foreach (var p in peer.room.peers.ToList())
						if (to == "all" || (to == "others" && p != peer) || (to == "master" && p.actor == peer.room.master)) Send(p, msg);
					break;
			}
		}
	}

	void Join(Peer peer, JsonObject m)
	{
		string op = (string)m["op"], name = (string)m["room"];
		if (peer.room != null) Leave(peer);
		RelayRoom room = null;
		string fail = null;
		int code = 0;
		if (op == "random")
		{
			room = rooms.Values.FirstOrDefault(r => r.open && r.visible && (r.max == 0 || r.peers.Count < r.max));
			if (room == null) { code = 32760; fail = "No match found"; }
		}
		else if (!rooms.TryGetValue(name ?? "", out room))
		{
			if (op == "create")
			{
				if (string.IsNullOrEmpty(name)) name = Guid.NewGuid().ToString();
				room = rooms[name] = new RelayRoom { name = name, max = (int?)m["max"] ?? 0, open = (bool?)m["open"] ?? true, visible = (bool?)m["visible"] ?? true };
			}
			else { code = 32758; fail = "Game does not exist"; }
		}
		else if (op == "create") { room = null; code = 32766; fail = "A game with the specified id already exist."; }
		else if (!room.open) { room = null; code = 32764; fail = "Game closed"; }
		else if (room.max > 0 && room.peers.Count >= room.max) { room = null; code = 32765; fail = "Game full"; }
		if (room == null)
		{
			Send(peer, new JsonObject { ["ev"] = "fail", ["op"] = op, ["code"] = code, ["msg"] = fail });
			return;
		}
		bool created = room.peers.Count == 0;
		room.peers.Add(peer);
		peer.room = room;
		if (created) room.master = peer.actor;
		foreach (var p in room.peers)
			if (p != peer) Send(p, new JsonObject { ["ev"] = "enter", ["player"] = Player(peer) });
		Send(peer, new JsonObject
		{
			["ev"] = "joined", ["room"] = room.name, ["max"] = room.max, ["master"] = room.master, ["created"] = created,
			["players"] = new JsonArray(room.peers.Select(p => (JsonNode)Player(p)).ToArray())
		});
		RoomsChanged();
	}

	void Leave(Peer peer)
	{
		var room = peer.room;
		if (room == null) return;
		room.peers.Remove(peer);
		peer.room = null;
		if (room.peers.Count == 0) rooms.Remove(room.name);
		else
		{
			// The master passes to the earliest joined peer still in the room, which need not have
			// the lowest actor number, as PUN chooses.
			if (room.master == peer.actor) room.master = room.peers[0].actor;
			foreach (var p in room.peers) Send(p, new JsonObject { ["ev"] = "exit", ["actor"] = peer.actor, ["master"] = room.master });
		}
		RoomsChanged();
	}

	static JsonObject Player(Peer p) { return new JsonObject { ["actor"] = p.actor, ["user"] = p.user, ["name"] = p.name }; }

	JsonObject RoomList()
	{
		var list = new JsonArray();
		foreach (var r in rooms.Values.Where(r => r.visible))
			list.Add(new JsonObject { ["name"] = r.name, ["count"] = r.peers.Count, ["max"] = r.max, ["open"] = r.open });
		return new JsonObject { ["ev"] = "rooms", ["list"] = list };
	}

	void RoomsChanged()
	{
		// All rooms share one list, with no lobby types, and every connected peer gets it again on
		// each change.
		var list = RoomList();
		foreach (var p in peers) Send(p, list);
	}

	static void Send(Peer p, JsonObject m) { p.send(m.ToJsonString()); }
}
