/*
 * Tests the lobby, hosting and joining, mostly over a two-instance match connected through
 * Match.Connect. NetworkManager methods are triggered by message, frames run, and the list rows,
 * counters, button colours and PhotonNetwork state are read back per instance. Rows reads the game
 * name shown by each child of GameList, and Connected builds a seed-3 match and asserts that it
 * connected, optionally to a named lobby. The last two tests drive a legacy manager in a bare game
 * and the developer spawn keys.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The lobby, hosting and joining, with two instances through the scene.
public class LobbyTests
{
	static Match Connected(string lobby = "")
	{
		Match m = new Match(3) { Print = null };
		Assert.True(m.Connect(lobby));
		return m;
	}

	static T Run<T>(Game g, System.Func<T> f) { return g.Run(f); }

	static string[] Rows(Match m, Game g)
	{
		return g.FindAny("GameList").transform.Cast<Transform>().Select(r => r.GetComponent<GameJoiner>().gameName.text).ToArray();
	}

	[Fact]
	public void LobbyListsGamesAndSwitchesBetweenPublicAndPrivate()
	{
		Match m = Connected();
		Game a = m.games[0], b = m.games[1];
		Assert.True(m.Get<Image>(b, "CreateButton").enabled);
		Assert.Equal(Color.white, m.Get<Image>(b, "PublicLobbyButton").color);
		Assert.Equal(Color.black, m.Get<Image>(b, "PrivateLobbyButton").color);
		Assert.False(b.FindAny("SearchPlaceholder").activeSelf);
		// Counters are shown zero-padded to five digits, so two players read "00002".
		Assert.Equal("00002", m.Get<Text>(b, "PlayerCount").text);

		m.Host("Sunny House");
		Assert.Equal(new[] { "Sunny House" }, Rows(m, b));
		Assert.Equal("00001", m.Get<Text>(b, "ActiveGames").text);

		// Switching to the private lobby swaps the button colours, shows the search placeholder
		// and empties the list.
		m.Send(b, "NetworkManager", "ChangeLobby", "Private");
		m.Frames(2);
		Assert.Equal("Private", Run(b, () => PhotonNetwork.lobby.Name));
		Assert.Equal(Color.white, m.Get<Image>(b, "PrivateLobbyButton").color);
		Assert.True(b.FindAny("SearchPlaceholder").activeSelf);
		Assert.Empty(Rows(m, b));

		// Once the first instance disconnects, the second counts one player.
		m.Send(a, "NetworkManager", "DisconnectFromPhoton");
		m.Frames(2);
		Assert.False(Run(a, () => PhotonNetwork.connected));
		Assert.Equal("00001", m.Get<Text>(b, "PlayerCount").text);
	}

	[Fact]
	public void FullRoomsAreLeftOutOfTheList()
	{
		Match m = Connected();
		// A room with maxPlayers 1 is already full with its creator: the room list holds it, but
		// Rows and the active-game counter leave it out.
		m.games[0].Run(() => PhotonNetwork.CreateRoom("Full Room12345678", new RoomOptions { maxPlayers = 1 }, PhotonNetwork.lobby));
		m.Frames(2);
		Assert.Single(Run(m.games[1], () => PhotonNetwork.GetRoomList()));
		Assert.Empty(Rows(m, m.games[1]));
		Assert.Equal("00000", m.Get<Text>(m.games[1], "ActiveGames").text);
	}

	[Fact]
	public void PrivateListSearchesByPrefix()
	{
		Match m = Connected("Private");
		// A third instance connects, moves to the private lobby, names itself "Beta" and creates a
		// private game.
		Game third = House.NewInstance("3");
		m.Send(third, "NetworkManager", "ConnectToPhoton");
		third.Frame();
		m.Send(third, "NetworkManager", "ChangeLobby", "Private");
		m.Send(third, "NetworkManager", "ChangeName", "Beta");
		m.Send(third, "NetworkManager", "CreatePrivateGame");
		third.Frame();
		m.Host("Alpha", "pw");
		Game b = m.games[1];
		Assert.Equal(new[] { "Alpha", "Beta" }, Rows(m, b).OrderBy(x => x).ToArray());
		// The search "AL" keeps "Alpha" but not "Beta", and "Gamma" matches nothing.
		m.Send(b, "NetworkManager", "ChangeSearch", "AL");
		m.Frames(1);
		Assert.Equal(new[] { "Alpha" }, Rows(m, b));
		m.Send(b, "NetworkManager", "ChangeSearch", "Gamma");
		m.Frames(1);
		Assert.Empty(Rows(m, b));
	}

	[Fact]
	public void PublicGameJoinedFromTheListFillsOneRoomThatClosesAndHides()
	{
		Match m = Connected();
		m.Host("Sunny House");
		m.Join();
		Room room = Run(m.games[0], () => PhotonNetwork.room);
		Assert.Same(room, Run(m.games[1], () => PhotonNetwork.room));
		Assert.Equal(2, room.playerCount);
		Assert.StartsWith("Sunny House", room.name);
		// The room name is the host's name plus 8 more characters: 11 + 8 = 19 for "Sunny House".
		Assert.Equal(8 + "Sunny House".Length, room.name.Length);
		// Once both players are in, the room is neither open nor visible.
		Assert.False(room.open || room.visible);
	}

	[Fact]
	public void PrivateGameNeedsItsPasswordThatTheListDoesNotShow()
	{
		Match m = Connected("Private");
		Game a = m.games[0], b = m.games[1];
		m.Send(a, "CreateButton", "ShowGameCreator");
		Assert.True(a.FindAny("PrivateGameCreator").activeSelf);
		Assert.False(a.FindAny("GameCreator").activeSelf);
		m.Host("Den", "secret");
		// The private room name is "Den" plus 20 characters (23 in all), and the name in the list
		// does not contain the password.
		Assert.Equal(20 + "Den".Length, Run(a, () => PhotonNetwork.room.name.Length));
		Assert.DoesNotContain("secret", Run(b, () => PhotonNetwork.GetRoomList()[0].name));

		// A wrong password keeps the joiner out of any room, leaves the join button shown and sets
		// the error text.
		m.Join("wrong");
		Assert.True(b.FindAny("JoinPrivateButton").activeSelf);
		Assert.False(Run(b, () => PhotonNetwork.inRoom));
		Assert.Equal("Wrong password!", m.Get<Text>(b, "JoinError").text);

		m.Send(b, "NetworkManager", "SetJoinPass", "secret");
		m.Send(b, "NetworkManager", "JoinPrivateServer");
		m.Frames(3);
		Assert.Equal(2, Run(b, () => PhotonNetwork.room.playerCount));
	}

	[Fact]
	public void RandomMatchAndServerNameJoinOpenRooms()
	{
		Match m = Connected();
		Game a = m.games[0], b = m.games[1];
		// A random join fails while no room exists, and joining an unknown name fails too.
		m.Send(b, "NetworkManager", "JoinRandomMatch");
		m.Frames(2);
		Assert.False(Run(b, () => PhotonNetwork.inRoom));
		m.Host("Sunny House");
		string name = Run(a, () => PhotonNetwork.room.name);
		m.Send(b, "NetworkManager", "JoinServer", "No Such Room");
		m.Frames(2);
		Assert.False(Run(b, () => PhotonNetwork.inRoom));
		m.Send(b, "NetworkManager", "JoinRandomMatch");
		m.Frames(2);
		Assert.Equal(name, Run(b, () => PhotonNetwork.room.name));

		// Leaving the game returns the joiner to the lobby.
		m.Send(b, "NetworkManager", "DisconnectGame");
		m.Frames(3);
		Assert.False(Run(b, () => PhotonNetwork.inRoom));
		Assert.True(m.InLobby(b));
	}

	[Fact]
	public void LegacyListAndMatchmakingRunBeforeAnyHostListArrives()
	{
		Game g = Host.NewGame();
		NetworkManager legacy = Host.Add<NetworkManager>("LegacyNetworkManager");
		legacy.listObj = new GameObject("LegacyList");
		legacy.activeGamesText = legacy.With<Text>();
		g.Frame();
		// The three legacy calls run before any host list has arrived; the counter must read
		// "00000", the log must hold the message, and no logged line may start with "Exception".
		legacy.SendMessage("RefreshList");
		legacy.SendMessage("ToggleSearching");
		legacy.SendMessage("BasicMatchmaking");
		g.Seconds(1.1f);
		Assert.Equal("00000", legacy.activeGamesText.text);
		Assert.Contains("Network: no server is started here", g.Log);
		Assert.DoesNotContain(g.Log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void DevKeysAtCreateSpawnThePlayerAtOnce()
	{
		Match m = Connected();
		Game a = m.games[0];
		// With devCommands on and keys 1, 3 and 5 held while hosting, the host becomes Dad,
		// spawns, and the main menu is hidden.
		m.Get<PhotonNetworkManager>(a, "NetworkManager").devCommands = true;
		foreach (string k in new[] { "1", "3", "5" }) a.Hold(k, true);
		m.Host("Dev");
		m.Frames(50);
		Assert.True(m.Get<PhotonNetworkManager>(a, "NetworkManager").isDad);
		Assert.True(a.Find("Dad"));
		Assert.False(a.FindAny("MainMenu").activeSelf);

		// HideAgain disables the create button and hides the game creator.
		m.Send(a, "CreateButton", "HideAgain");
		Assert.False(m.Get<Image>(a, "CreateButton").enabled || a.FindAny("GameCreator").activeSelf);
	}
}
