// Stand-in for the Photon PUN classic client types that the scripts use (PhotonView, PhotonPlayer,
// PhotonStream, rooms, lobbies). Not Exit Games' code: written from the scripts' calls; the client and
// the in-process server behind them are in PhotonNetwork.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, OthersBuffered }

public enum ViewSynchronization { Off, UnreliableOnChange }

public enum LobbyType { Default }

public class TypedLobby
{
	public string Name;
	public LobbyType Type;
	public TypedLobby(string name, LobbyType type) { Name = name ?? ""; Type = type; }
	public static TypedLobby Default { get { return new TypedLobby("", LobbyType.Default); } }
}

public class RoomOptions
{
	public bool isOpen = true, isVisible = true;
	public int maxPlayers;
}

public class PhotonPlayer
{
	public readonly int ID;
	public string name = "";
	public PhotonPlayer(int id) { ID = id; }
	public override string ToString() { return "#" + ID.ToString("00") + " '" + name + "'"; }
}

public class RoomInfo
{
	protected bool isOpen = true, isVisible = true;
	public string name { get; protected set; }
	public virtual int playerCount { get; protected set; }
	public int maxPlayers { get; protected set; }
	public virtual bool open { get { return isOpen; } set { isOpen = value; } }
	public virtual bool visible { get { return isVisible; } set { isVisible = value; } }

	internal RoomInfo Snapshot()
	{
		return new RoomInfo { name = name, playerCount = playerCount, maxPlayers = maxPlayers, isOpen = isOpen, isVisible = isVisible };
	}
}

// A room on the in-process server; PhotonNetwork.room is the one the client is in.
public class Room : RoomInfo
{
	internal readonly string lobby;
	internal readonly List<PhotonClient> players = new List<PhotonClient>();
	internal PhotonClient master;
	internal readonly List<Action<PhotonClient>> buffered = new List<Action<PhotonClient>>();

	internal Room(string name, RoomOptions options, string lobby)
	{
		this.name = name;
		this.lobby = lobby;
		maxPlayers = options.maxPlayers;
		isOpen = options.isOpen;
		isVisible = options.isVisible;
	}

	public override int playerCount { get { return players.Count; } }
	public override bool open { set { isOpen = value; PhotonServer.ListChanged(lobby); } }
	public override bool visible { set { isVisible = value; PhotonServer.ListChanged(lobby); } }
}

/// <summary>
/// Carries nothing here; PUN's PhotonMessageInfo holds the sender, the timestamp and the view of
/// the call.
/// </summary>
public class PhotonMessageInfo { }

public class PhotonStream
{
	readonly List<object> data;
	int read;
	public readonly bool isWriting;
	internal PhotonStream(bool write, List<object> data) { isWriting = write; this.data = data; }
	internal List<object> Data { get { return data; } }

	public void SendNext(object obj) { data.Add(obj); }

	public object ReceiveNext()
	{
		if (isWriting) { Debug.LogError("Error: you cannot read this stream that you are writing!"); return null; }
		return data[read++];
	}

	/// <summary>
	/// A read here takes the next value without checking the count, so a stream holding too few
	/// values throws. PUN's Serialize leaves the value unchanged when nothing is left to read.
	/// </summary>
	public void Serialize(ref Vector3 obj) { if (isWriting) SendNext(obj); else obj = (Vector3)ReceiveNext(); }
	public void Serialize(ref Quaternion obj) { if (isWriting) SendNext(obj); else obj = (Quaternion)ReceiveNext(); }
	public void Serialize(ref bool obj) { if (isWriting) SendNext(obj); else obj = (bool)ReceiveNext(); }
}

public class PhotonView : MonoBehaviour
{
	public int viewID;
	public int ownerId; // 0: a scene view, which the master client owns
	public List<Component> ObservedComponents = new List<Component>();
	public ViewSynchronization synchronization = ViewSynchronization.UnreliableOnChange;

	internal PhotonClient Client { get { return PhotonClient.Of(gameObject.game); } }

	public PhotonPlayer owner { get { return PhotonServer.FindPlayer(ownerId); } }

	public bool isMine
	{
		get { PhotonClient c = Client; return ownerId == 0 ? c.IsMaster : c.player != null && ownerId == c.player.ID; }
	}

	public void TransferOwnership(PhotonPlayer newOwner)
	{
		int id = newOwner.ID;
		ownerId = id;
		Client.ToOthers(c => { PhotonView v = c.View(viewID); if (v) v.ownerId = id; }, false);
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonClient client = Client;
		if (client.room == null) { Debug.LogError("PhotonView.RPC " + methodName + ": not in a room"); return; }
		int id = viewID;
		client.ToOthers(c => c.RunRpc(id, methodName, parameters), target == PhotonTargets.OthersBuffered);
		if (target == PhotonTargets.All) client.RunRpc(id, methodName, parameters);
	}
}
