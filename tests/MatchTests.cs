/*
 * Drives two game instances through a shared scene and checks that a match starts, keeps both
 * instances in step, gives each player control of its own avatar, restarts after both players vote
 * for a rematch, and ends when one player leaves. Most tests begin from Scene.Started(), which
 * returns a match where both instances are already in play. Two tests build their own Match so
 * they can time events from the moment of joining. PhotonNetwork state is read through Game.Run,
 * so each value comes from the chosen instance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

// Match start, rematch and disconnects, with two instances through the scene.
public class MatchTests
{
	/// <summary>
	/// Wraps Game.Run so a lambda can be evaluated against one instance inside an assertion.
	/// </summary>
	static T Run<T>(Game g, System.Func<T> f) { return g.Run(f); }

	static Match Started() { return Scene.Started(); }

	[Fact]
	public void SecondPlayerStartsTheMatchThroughTheRematchFlow()
	{
		Match m = Started();
		Game dad = m.DadGame, baby = m.BabyGame;
		Assert.NotSame(dad, baby);
		Assert.True(Run(dad, () => PhotonNetwork.isMasterClient));
		Assert.True(m.Get<PhotonNetworkManager>(dad, "NetworkManager").isDad);
		foreach (Game g in m.games)
		{
			Assert.False(g.FindAny("MainMenu").activeSelf);
			// Each of the four grabbable items must appear exactly once per instance. A match is
			// the item name followed by exactly five more characters, so a second spawned copy
			// would fail Assert.Single.
			foreach (string item in new[] { "Fork", "Pills", "Cabinet Locks", "Baby Key" })
				Assert.Single(Run(g, () => GameObject.FindGameObjectsWithTag("Grab").Where(o => o.name.StartsWith(item) && o.name.Length == item.Length + 5)));
		}
		Assert.Equal("Watch Your Son!", m.Get<Text>(dad, "CenterBig").text);
		string clock = m.Get<Text>(dad, "Clock").text;
		// The clock text must change within 100 frames, and the baby's timer must trail the dad's
		// by at most 0.1, so both clocks run in step.
		m.Frames(100);
		Assert.NotEqual(clock, m.Get<Text>(dad, "Clock").text);
		Assert.InRange(m.Get<DigitalClock>(baby, "Clock").timer, m.Get<DigitalClock>(dad, "Clock").timer - 0.1f, m.Get<DigitalClock>(dad, "Clock").timer);
	}

	[Fact]
	public void NetworkHelperReadiesOnlyTheOwnersAvatar()
	{
		Match m = Started();
		foreach (Game g in m.games)
		{
			// The dad's instance owns "Dad" and the other instance owns "Baby". The asserts check
			// that layer, camera tag, camera and controller differ between the owned avatar and
			// the other one.
			string mine = g == m.DadGame ? "Dad" : "Baby", other = mine == "Dad" ? "Baby" : "Dad";
			Assert.Equal(19, g.Find(mine).layer);
			Assert.Equal(8, g.Find(other).layer);
			Assert.Equal("MainCamera", g.Find(mine + "Cam").tag);
			Assert.Equal("Untagged", g.Find(other + "Cam").tag);
			Assert.True(g.Find(mine + "Cam").GetComponent<Camera>().enabled);
			Assert.False(g.Find(other + "Cam").GetComponent<Camera>().enabled);
			Assert.True(g.Find(mine).GetComponent<FirstPersonController>().enabled);
			Assert.False(g.Find(other).GetComponent<FirstPersonController>().enabled);
			Assert.False(g.Find(mine).GetComponent<Collider>().enabled);
		}
	}

	[Fact]
	public void TheBabyCannotMoveForItsFirstFiveSeconds()
	{
		// Builds the match by hand instead of calling Scene.Started(), so frames are counted from
		// the moment both instances report started.
		Match m = new Match(5) { Print = null };
		Assert.True(m.Connect());
		m.Host("Sunny House");
		m.Join();
		Assert.True(m.Until(() => m.games.All(m.Started), 15));
		FirstPersonController fps = m.BabyGame.Find("Baby").GetComponent<FirstPersonController>();
		Assert.False(fps.isOwner);
		// Control reaches the baby between 230 and 260 frames after both instances started, and
		// the dad has control by then.
		m.Frames(230);
		Assert.False(fps.isOwner);
		m.Frames(30);
		Assert.True(fps.isOwner);
		Assert.True(m.DadGame.Find("Dad").GetComponent<FirstPersonController>().isOwner);
	}

	[Fact]
	public void RematchNeedsBothVotes()
	{
		Match m = Started();
		Game dad = m.DadGame, baby = m.BabyGame;
		dad.Run(() => GameObject.Find("GameStateController").SendMessage("DadWins"));
		baby.Run(() => GameObject.Find("GameStateController").SendMessage("DadWins"));
		m.Frames(2);
		Assert.Equal(1, m.Get<MenuController>(dad, "InGameMenu").curMenu);
		Assert.True(dad.Find("DadWinCam").activeSelf);
		Assert.False(dad.Find("DadCam").GetComponent<Camera>().enabled);

		// Two presses from the same player count once: the baby sees a tally of "1", the dad's
		// rematch button is disabled, and the dad's avatar still exists.
		dad.Run(() => dad.Find("RematchVotes").SendMessage("btnPress"));
		dad.Run(() => dad.Find("RematchVotes").SendMessage("btnPress"));
		m.Frames(100);
		Assert.Equal("1", m.Get<Text>(baby, "RematchVotes").text);
		Assert.False(m.Get<Button>(dad, "RematchButton").interactable);
		Assert.True(dad.Find("Dad"));

		// The second player's vote restarts the match: the end menu closes, both instances report
		// started again, and the vote count is back at 0.
		baby.Run(() => baby.Find("RematchVotes").SendMessage("btnPress"));
		Assert.True(m.Until(() => !dad.FindAny("InGameMenu").GetComponent<MenuController>().menus[1].activeSelf && m.games.All(m.Started), 15));
		Assert.Equal(0, dad.FindAny("RematchVotes").GetComponent<VoteCounter>().voteCount);
	}

	[Fact]
	public void ThePlayerLeftAloneEndsTheMatch()
	{
		Match m = Started();
		Game dad = m.DadGame, baby = m.BabyGame;
		// After the baby disconnects, the dad's instance shows menu 3 within three frames. It also
		// hides the in-game UI, switches to the win camera, stops network movement and no longer
		// has the baby's avatar.
		m.Send(baby, "NetworkManager", "DisconnectFromPhoton");
		m.Frames(3);
		Assert.Equal(3, m.Get<MenuController>(dad, "InGameMenu").curMenu);
		Assert.False(dad.FindAny("InGameElements").activeSelf);
		Assert.False(dad.Find("DadCam").GetComponent<Camera>().enabled);
		Assert.True(dad.Find("DadWinCam").activeSelf);
		Assert.False(dad.Find("Dad").GetComponent<NetworkMovement>().enabled);
		Assert.Null(dad.Find("Baby"));
	}

	[Fact]
	public void LeavingBeforeTheSpawnEndsTheMatchAfterThreeSeconds()
	{
		Match m = new Match(5) { Print = null };
		Assert.True(m.Connect());
		m.Host("Sunny House");
		m.Join();
		m.Frames(80);
		// The disconnect comes 80 frames after joining, before the avatars are checked. The master
		// is found by querying each instance.
		Game master = m.games.First(g => Run(g, () => PhotonNetwork.isMasterClient)), other = m.games.First(g => g != master);
		m.Send(other, "NetworkManager", "DisconnectFromPhoton");
		m.Frames(100);
		// The master still shows menu 0 for 100 frames after the disconnect, and shows menu 3
		// within 60 more frames.
		Assert.Equal(0, m.Get<MenuController>(master, "InGameMenu").curMenu);
		m.Frames(60);
		Assert.Equal(3, m.Get<MenuController>(master, "InGameMenu").curMenu);
	}
}
