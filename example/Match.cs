// The host's player loop: two game instances on one Photon server, run frame by frame, with the
// players' clicks and keys, and a line for each thing a player would see.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Match
{
	public readonly Game[] games;
	public Action<string> Print = Console.WriteLine;
	readonly Dictionary<string, string> seen = new Dictionary<string, string>();
	readonly HashSet<string> errors = new HashSet<string>();
	static readonly string[] texts = { "CenterBig", "CenterSmall", "CenterSmaller", "ActionText", "SightText", "JoinError", "ActiveGames", "Chore1", "Chore2" };

	public Match(int seed)
	{
		UnityEngine.Random.InitState(seed);
		PhotonServer.Reset();
		games = new[] { House.NewInstance("1"), House.NewInstance("2") };
	}

	// A button press, a message or a value the host hands to a scene object (active or not).
	public void Send(Game g, string obj, string message, object arg = null)
	{
		g.Run(() => g.FindAny(obj).SendMessage(message, arg));
	}

	public T Get<T>(Game g, string obj) { return g.FindAny(obj).GetComponent<T>(); }

	public void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			foreach (Game g in games) { g.Frame(); Watch(g); }
	}

	public bool Until(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 50 && !done(); i++) Frames(1);
		return done();
	}

	void Show(Game g, string what, string now)
	{
		string key = g.Name + what, was;
		seen.TryGetValue(key, out was);
		if (was == now) return;
		seen[key] = now;
		if (Print != null && now != "") Print("[" + g.Name + "] " + what + ": " + now);
	}

	void Watch(Game g)
	{
		foreach (string t in texts)
		{
			GameObject o = g.FindAny(t);
			if (o && o.activeInHierarchy && o.GetComponent<Text>().color.a > 0) Show(g, t, o.GetComponent<Text>().text);
		}
		foreach (string m in new[] { "MainMenu", "InGameMenu" })
		{
			MenuController mc = Get<MenuController>(g, m);
			GameObject open = mc && mc.gameObject.activeSelf ? mc.menus.FirstOrDefault(x => x.activeSelf) : null;
			Show(g, m, open ? "shows " + open.name : "closed");
		}
		string net = "";
		g.Run(() => net = !PhotonNetwork.connected ? "" : PhotonNetwork.inRoom ? "in room " + PhotonNetwork.room.name + " (" + PhotonNetwork.room.playerCount + " players)"
			: "connected, in lobby '" + PhotonNetwork.lobby.Name + "'");
		Show(g, "Photon", net);
		BabyStats baby = g.Find("Baby") ? g.Find("Baby").GetComponent<BabyStats>() : null;
		Show(g, "the Baby's heat", baby && baby.heat > 0 ? "over " + (int)(baby.heat / 25) * 25 : "");
		GameObject list = g.FindAny("GameList");
		if (list && list.activeInHierarchy)
			Show(g, "game list", string.Join(", ", list.transform.Cast<Transform>().Select(r => r.GetComponent<GameJoiner>().gameName.text)));
		foreach (string who in new[] { "Dad", "Baby" })
		{
			GameObject p = g.FindAny(who);
			Show(g, who, p ? (p.GetComponent<PhotonView>().isMine ? "my player" : "the other player") : "");
		}
		foreach (string line in g.Log.Where(l => l.StartsWith("Exception") || l.StartsWith("Error")).Select(l => l.Split('\n')[0]).ToList())
			if (errors.Add(g.Name + line) && Print != null) Print("[" + g.Name + "] log: " + line);
	}

	public bool InLobby(Game g) { bool b = false; g.Run(() => b = PhotonNetwork.connected && !PhotonNetwork.inRoom && g.FindAny("CreateButton").GetComponent<Image>().enabled); return b; }

	public bool Started(Game g) { return g.Find("Dad") && g.Find("Baby"); }

	// Both players open the lobby and connect.
	public bool Connect(string lobby = "")
	{
		Frames(1);
		foreach (Game g in games)
		{
			Send(g, "MainMenu", "ChangeToMenu", 1);
			Send(g, "NetworkManager", "ConnectToPhoton");
		}
		bool ok = Until(() => games.All(InLobby), 2);
		if (lobby != "")
			foreach (Game g in games) Send(g, "NetworkManager", "ChangeLobby", lobby);
		Frames(3);
		return ok;
	}

	// Instance 1 names and creates a game (a private one with a password).
	public void Host(string name, string password = null)
	{
		Game g = games[0];
		Send(g, "NetworkManager", "ChangeName", name);
		Send(g, "CreateButton", "ShowGameCreator");
		if (password == null) Send(g, "NetworkManager", "CreateGame");
		else
		{
			Send(g, "NetworkManager", "SetPass", password);
			Send(g, "NetworkManager", "CreatePrivateGame");
		}
		Frames(5);
	}

	// Instance 2 presses the first row's JoinButton (and, in the private lobby, types the password).
	public void Join(string password = null)
	{
		Game g = games[1];
		GameObject row = g.FindAny("GameList").transform.Cast<Transform>().First().gameObject;
		g.Run(() => row.GetComponent<GameJoiner>().joinBtn.SendMessage("JoinGame"));
		if (password != null)
		{
			Send(g, "NetworkManager", "SetJoinPass", password);
			Send(g, "NetworkManager", "JoinPrivateServer");
		}
		Frames(5);
	}

	// From menu to a spawned Dad and Baby, through the rematch flow.
	public bool Start(string name = "Sunny House")
	{
		if (!Connect()) return false;
		Host(name);
		Join();
		return Until(() => games.All(Started), 15);
	}

	public Game DadGame { get { return games.First(g => g.Find("Dad").GetComponent<PhotonView>().isMine); } }
	public Game BabyGame { get { return games.First(g => g.Find("Baby").GetComponent<PhotonView>().isMine); } }

	// The host moves a player (no walking is simulated): its camera a step from the target, looking at it.
	public void Face(Game g, string player, Vector3 target, float distance = 1)
	{
		g.Run(() =>
		{
			Transform p = g.Find(player).transform, cam = g.Find(player + "Cam").transform;
			p.rotation = Quaternion.identity;
			p.position = target - new Vector3(0, cam.localPosition.y, distance);
		});
	}

	public void Press(Game g, string key) { g.Press(key); Frames(1); }
}
