// Stand-in for PUN classic's PhotonNetwork and for the Photon Cloud: an in-process server with lobbies
// and rooms, and one client per game instance. Messages between instances arrive on the receiver's next
// frame; callbacks go to every behaviour of the instance, as SendMessage does. Not Exit Games' code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PhotonServer
{
	internal static readonly List<PhotonClient> clients = new List<PhotonClient>();
	internal static readonly List<Room> rooms = new List<Room>();
	static readonly Dictionary<int, PhotonPlayer> players = new Dictionary<int, PhotonPlayer>();
	static int lastActor;

	// A fresh server: no clients, no rooms (the host calls it before a run).
	public static void Reset()
	{
		clients.Clear();
		rooms.Clear();
		players.Clear();
		lastActor = 0;
	}

	internal static PhotonPlayer NewPlayer()
	{
		PhotonPlayer p = new PhotonPlayer(++lastActor);
		players[p.ID] = p;
		return p;
	}

	internal static PhotonPlayer FindPlayer(int id)
	{
		PhotonPlayer p;
		players.TryGetValue(id, out p);
		return p;
	}

	// Every change to a lobby's room list reaches the clients in that lobby.
	internal static void ListChanged(string lobby)
	{
		foreach (PhotonClient c in clients.Where(c => c.inLobby && c.lobby.Name == lobby))
			c.Callback("OnReceivedRoomListUpdate", null);
	}
}

public class PhotonClient
{
	internal readonly Game game;
	internal PhotonPlayer player;
	internal bool connected, inLobby;
	internal TypedLobby lobby = TypedLobby.Default;
	internal Room room;
	int lastView;

	PhotonClient(Game game)
	{
		this.game = game;
		game.FrameEnd += Serialize;
	}

	internal static PhotonClient Of(Game game)
	{
		if (game.photon == null) game.photon = new PhotonClient(game);
		return (PhotonClient)game.photon;
	}

	internal bool IsMaster { get { return room != null && room.master == this; } }

	internal void Post(Action<PhotonClient> message) { game.inbox.Add(() => message(this)); }

	internal void Callback(string name, object arg) { Post(c => c.game.SendToAll(name, arg)); }

	internal void ToOthers(Action<PhotonClient> message, bool buffered)
	{
		if (room == null) return;
		foreach (PhotonClient c in room.players.Where(c => c != this)) c.Post(message);
		if (buffered) room.buffered.Add(message);
	}

	internal PhotonView View(int id)
	{
		return game.objects.SelectMany(o => o.components.OfType<PhotonView>()).FirstOrDefault(v => v.viewID == id && !v.destroyed);
	}

	// Runs the [PunRPC] methods of that name on the view's object.
	internal void RunRpc(int viewId, string method, object[] args)
	{
		PhotonView view = View(viewId);
		bool found = false;
		if (view)
			foreach (MonoBehaviour b in view.gameObject.components.OfType<MonoBehaviour>().ToList())
				found |= game.Call(b, method, null, false, args ?? new object[0], true);
		if (!found) game.Log.Add("Error: RPC " + method + " found no receiver for view " + viewId);
	}

	internal void Connect()
	{
		if (connected) return;
		connected = true;
		// Actor numbers come from one server-wide counter at connect and stay with the client
		// across rooms, whereas Photon gives a player a new actor number in each room it joins.
		player = PhotonServer.NewPlayer();
		PhotonServer.clients.Add(this);
		Callback("OnConnectedToPhoton", null);
		Callback("OnConnectedToMaster", null);
	}

	internal void Disconnect()
	{
		if (!connected) return;
		Leave();
		inLobby = false;
		connected = false;
		PhotonServer.clients.Remove(this);
		Callback("OnDisconnectedFromPhoton", null);
	}

	internal void JoinLobby(TypedLobby l)
	{
		lobby = l;
		inLobby = true;
		Callback("OnJoinedLobby", null);
		Callback("OnReceivedRoomListUpdate", null);
	}

	internal void Create(string name, RoomOptions options, TypedLobby l)
	{
		if (PhotonServer.rooms.Any(r => r.name == name)) { Callback("OnPhotonCreateRoomFailed", null); return; }
		Room r = new Room(name, options, (l ?? lobby).Name);
		PhotonServer.rooms.Add(r);
		r.master = this;
		Enter(r);
		Callback("OnCreatedRoom", null);
	}

	internal void Join(Room r, string failure)
	{
		if (r == null) Callback(failure, null);
		else Enter(r);
	}

	static bool CanJoin(Room r) { return r.open && r.players.Count < r.maxPlayers; }

	internal Room Find(string name) { return PhotonServer.rooms.FirstOrDefault(r => r.name == name && CanJoin(r)); }

	internal Room Random() { return PhotonServer.rooms.FirstOrDefault(r => r.lobby == lobby.Name && r.visible && CanJoin(r)); }

	void Enter(Room r)
	{
		inLobby = false;
		room = r;
		r.players.Add(this);
		Callback("OnJoinedRoom", null);
		PhotonPlayer me = player;
		foreach (PhotonClient c in r.players.Where(c => c != this)) c.Callback("OnPhotonPlayerConnected", me);
		foreach (Action<PhotonClient> m in r.buffered.ToList()) Post(m);
		PhotonServer.ListChanged(r.lobby);
	}

	internal void Leave()
	{
		Room r = room;
		if (r == null) return;
		room = null;
		r.players.Remove(this);
		if (r.master == this) r.master = r.players.FirstOrDefault();
		if (r.players.Count == 0) PhotonServer.rooms.Remove(r);
		PhotonPlayer me = player;
		foreach (PhotonClient c in r.players) c.Post(o => o.DestroyObjectsOf(me.ID));
		foreach (PhotonClient c in r.players) c.Callback("OnPhotonPlayerDisconnected", me);
		PhotonServer.ListChanged(r.lobby);
		if (connected) { Callback("OnLeftRoom", null); Callback("OnConnectedToMaster", null); }
	}

	// PUN-like view ids: owner * 1000 + n, one for each PhotonView of the prefab.
	internal GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation)
	{
		GameObject prefab = game.Prefab(prefabName);
		if (room == null || prefab == null) { Debug.LogError("PhotonNetwork.Instantiate " + prefabName + ": not in a room or no such prefab"); return null; }
		int owner = player.ID;
		int[] ids = Game.Tree(prefab).SelectMany(o => o.components.OfType<PhotonView>()).Select(v => owner * 1000 + ++lastView).ToArray();
		GameObject made = Make(prefab.name, position, rotation, ids, owner);
		ToOthers(c => c.Make(prefabName, position, rotation, ids, owner), true);
		return made;
	}

	GameObject Make(string prefabName, Vector3 position, Quaternion rotation, int[] ids, int owner)
	{
		GameObject go = null;
		game.Run(() =>
		{
			go = UnityEngine.Object.Instantiate(game.Prefab(prefabName), position, rotation);
			PhotonView[] views = Game.Tree(go).SelectMany(o => o.components.OfType<PhotonView>()).ToArray();
			for (int i = 0; i < views.Length; i++) { views[i].viewID = ids[i]; views[i].ownerId = owner; }
		});
		return go;
	}

	internal void Destroy(GameObject go)
	{
		int id = go.GetComponent<PhotonView>().viewID;
		UnityEngine.Object.Destroy(go);
		ToOthers(c => { PhotonView v = c.View(id); if (v) UnityEngine.Object.Destroy(v.gameObject); }, false);
	}

	// As PUN cleans up after a player who left: what he instantiated goes at the end of the frame.
	void DestroyObjectsOf(int actor)
	{
		foreach (PhotonView v in game.objects.SelectMany(o => o.components.OfType<PhotonView>()).Where(v => v.viewID / 1000 == actor).ToList())
			UnityEngine.Object.Destroy(v.gameObject);
	}

	// Each frame: every owned view with observed components writes a stream that the same view in the
	// room's other instances reads.
	void Serialize()
	{
		if (room == null) return;
		foreach (PhotonView view in game.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<PhotonView>()).ToList())
		{
			if (view.destroyed || !view.isMine || view.ObservedComponents.Count == 0 || view.synchronization == ViewSynchronization.Off) continue;
			List<List<object>> sent = new List<List<object>>();
			int thrown = game.thrown;
			foreach (MonoBehaviour b in view.ObservedComponents.OfType<MonoBehaviour>())
			{
				PhotonStream s = new PhotonStream(true, new List<object>());
				game.Call(b, "OnPhotonSerializeView", null, false, new object[] { s, new PhotonMessageInfo() });
				sent.Add(s.Data);
			}
			int id = view.viewID;
			if (game.thrown == thrown) ToOthers(c => c.Receive(id, sent), false); // a write that threw sends nothing
		}
	}

	void Receive(int id, List<List<object>> sent)
	{
		PhotonView view = View(id);
		if (!view) return;
		MonoBehaviour[] observed = view.ObservedComponents.OfType<MonoBehaviour>().ToArray();
		for (int i = 0; i < sent.Count && i < observed.Length; i++)
			game.Call(observed[i], "OnPhotonSerializeView", null, false, new object[] { new PhotonStream(false, sent[i]), new PhotonMessageInfo() });
	}
}

public static class PhotonNetwork
{
	static PhotonClient Me { get { return PhotonClient.Of(Game.Current); } }

	/// <summary>
	/// No stub code reads these two rates, because Serialize runs once at each frame end. PUN
	/// instead calls OnPhotonSerializeView about sendRateOnSerialize times a second.
	/// </summary>
	public static int sendRate = 20, sendRateOnSerialize = 10;
	public static bool connected { get { return Me.connected; } }
	public static bool inRoom { get { return Me.room != null; } }
	public static Room room { get { return Me.room; } }
	public static TypedLobby lobby { get { return Me.lobby; } }
	public static bool isMasterClient { get { return Me.IsMaster; } }
	public static PhotonPlayer player { get { return Me.player ?? new PhotonPlayer(-1); } }
	public static PhotonPlayer[] playerList { get { return Me.room == null ? new PhotonPlayer[0] : Me.room.players.Select(c => c.player).ToArray(); } }
	public static int countOfPlayers { get { return PhotonServer.clients.Count; } }

	/// <summary>
	/// gameVersion is ignored and the call always returns true. In PUN the version separates
	/// clients, so clients with different versions would not meet.
	/// </summary>
	public static bool ConnectUsingSettings(string gameVersion) { Me.Connect(); return true; }
	public static void Disconnect() { Me.Disconnect(); }
	public static bool JoinLobby(TypedLobby typedLobby) { Me.JoinLobby(typedLobby); return true; }

	// The visible rooms of the client's lobby, full ones too.
	public static RoomInfo[] GetRoomList()
	{
		string l = Me.lobby.Name;
		return PhotonServer.rooms.Where(r => r.lobby == l && r.visible).Select(r => r.Snapshot()).ToArray();
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) { Me.Create(roomName, roomOptions, typedLobby); return true; }
	public static bool JoinRoom(string roomName) { Me.Join(Me.Find(roomName), "OnPhotonJoinRoomFailed"); return true; }
	public static bool JoinRandomRoom() { Me.Join(Me.Random(), "OnPhotonRandomJoinFailed"); return true; }
	public static bool LeaveRoom() { Me.Leave(); return true; }

	public static bool SetMasterClient(PhotonPlayer masterClientPlayer)
	{
		Room r = Me.room;
		if (r == null) return false;
		r.master = r.players.FirstOrDefault(c => c.player.ID == masterClientPlayer.ID) ?? r.master;
		return true;
	}

	/// <summary>
	/// group is ignored here; PUN uses it as the interest group that the object's updates are sent
	/// in.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group) { return Me.Instantiate(prefabName, position, rotation); }
	public static void Destroy(GameObject targetGo) { Me.Destroy(targetGo); }
	public static void LoadLevel(int levelNumber) { Application.LoadLevel(levelNumber); }
}
