/*
 * Exercises looking at and handling objects, mostly in a started two-instance match. A player is
 * faced toward a point, frames run, and the sight text, action text, reticle colour and held state
 * are read back in each instance. Item finds a runtime item by name prefix, Look pairs facing with
 * two frames so the sight text can update, and Sight and Said read the two UI texts. One test runs
 * offline with a dad prefab spawned by hand.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Looking at things and handling them, in the match.
public class HandlingTests
{
	/// <summary>
	/// Matches "Grab"-tagged objects whose name is the prefix followed by exactly five characters;
	/// for "Fork" that means a nine-character name. First throws if nothing matches.
	/// </summary>
	static string Item(Game g, string prefix)
	{
		return g.Run(() => GameObject.FindGameObjectsWithTag("Grab").First(o => o.name.StartsWith(prefix) && o.name.Length == prefix.Length + 5).name);
	}

	static void Look(Match m, Game g, string player, Vector3 at)
	{
		m.Face(g, player, at);
		m.Frames(2);
	}

	static string Sight(Match m, Game g) { return m.Get<Text>(g, "SightText").text; }
	static string Said(Match m, Game g) { return m.Get<Text>(g, "ActionText").text; }

	[Fact]
	public void PlayersGrabDropLockAndUnlock()
	{
		Match m = Scene.Started();
		Game dad = m.DadGame, baby = m.BabyGame;
		m.Frames(260);
		string fork = Item(baby, "Fork");
		Look(m, baby, "Baby", baby.Find(fork).transform.position);
		Assert.Equal("Grab Fork", Sight(m, baby));
		// Looking at a grabbable item sets the reticle's alpha to 0.75.
		Assert.Equal(0.75f, m.Get<Image>(baby, "Reticle").color.a);
		m.Press(baby, "e");
		m.Frames(3);
		Assert.Equal("You Grab the Fork", Said(m, baby));
		foreach (Game g in m.games)
		{
			Assert.True(g.Find(fork).GetComponent<Fork>().held);
			// In both instances the fork is reparented under the object named BabyHoldPos.
			Assert.Equal("BabyHoldPos", g.Find(fork).transform.parent.name);
		}
		// Facing empty space clears the sight text while the fork is still held.
		Look(m, baby, "Baby", new Vector3(30, 1, 30));
		Assert.Equal("", Sight(m, baby));
		m.Press(baby, "r");
		m.Frames(3);
		Assert.Equal("You Drop the Fork", Said(m, baby));
		Assert.All(m.games, g => Assert.False(g.Find(fork).GetComponent<Fork>().held));

		Cabinet[] cab = m.Both(() => Scene.Fixture<Cabinet>("Cabinet", "Open", 901, new Vector3(-8, 1, 8)));
		Cabinet2[] cab2 = m.Both(() => Scene.Fixture<Cabinet2>("Cabinet", "Open", 902, new Vector3(8, 1, -8)));
		m.Frames(2);
		// Dad grabs the cabinet locks, then looking at the cabinet offers to use them on it.
		string locks = Item(dad, "Cabinet Locks");
		Look(m, dad, "Dad", dad.Find(locks).transform.position);
		Assert.Equal("Grab Cabinet Locks", Sight(m, dad));
		m.Press(dad, "e");
		m.Frames(3);
		Look(m, dad, "Dad", cab[0].transform.position);
		Assert.Equal("Use Cabinet Locks on Cabinet", Sight(m, dad));
		m.Press(dad, "e");
		m.Frames(3);
		Assert.Equal("You Lock the Cabinet", Said(m, dad));
		Assert.All(cab, c => Assert.Equal("Cabinet (Locked)", c.name));

		// The second cabinet is locked by message from Dad's instance so the baby's key can be
		// tried on it.
		dad.Run(() => cab2[dad == m.games[0] ? 0 : 1].SendMessage("LockCabinet"));
		m.Frames(3);
		string key = Item(baby, "Baby Key");
		Look(m, baby, "Baby", baby.Find(key).transform.position);
		m.Press(baby, "e");
		m.Frames(3);
		// Using the baby key on the locked cabinet opens and unlocks it in both instances, drops
		// the name suffix and removes the key.
		Look(m, baby, "Baby", cab2[0].transform.position);
		Assert.Equal("Open Cabinet (Locked)", Sight(m, baby));
		m.Press(baby, "e");
		m.Frames(40);
		Assert.All(cab2, c => Assert.Equal("Cabinet", c.name));
		Assert.All(cab2, c => Assert.True(c.state && !c.locked));
		Assert.Null(baby.Find(key));
	}

	[Fact]
	public void PickedUpThingsFollowTheCameraUntilPutDown()
	{
		Match m = Scene.Started();
		Game dad = m.DadGame;
		PickUpObject[] plate = m.games.Select(g => g.Find("Plate").GetComponent<PickUpObject>()).ToArray();
		m.Frames(2);
		Look(m, dad, "Dad", plate[0].transform.position);
		Assert.Equal("Plate", Sight(m, dad));
		Assert.Equal(Color.yellow.r, m.Get<Image>(dad, "Reticle").color.r);
		m.Press(dad, "q");
		m.Frames(3);
		Assert.Equal("You Pick Up the Plate", Said(m, dad));
		Assert.All(plate, p => Assert.True(p.held));
		// While held, the plate is on layer 2; after it is put down it is on layer 18 with gravity
		// back on.
		Assert.Equal(2, plate[0].gameObject.layer);
		// The baby pressing "q" must not take the plate away from Dad.
		m.Press(m.BabyGame, "q");
		m.Frames(3);
		Assert.All(plate, p => Assert.True(p.held));
		// Dad steps 2 units back along z, and after 50 frames the plate has followed past z =
		// -12.5.
		dad.Run(() => dad.Find("Dad").transform.position += new Vector3(0, 0, -2));
		m.Frames(50);
		PickUpObject mine = plate.First(p => dad.Find("Plate") == p.gameObject);
		Assert.True(mine.transform.position.z < -12.5f);
		m.Press(dad, "q");
		m.Frames(3);
		Assert.Equal("You Put Down the Plate", Said(m, dad));
		Assert.All(plate, p => Assert.False(p.held));
		Assert.All(plate, p => Assert.True(p.GetComponent<Rigidbody>().useGravity && p.gameObject.layer == 18));
	}

	[Fact]
	public void OfflinePickedUpThingsAreHeldUntilPutDown()
	{
		Game g = Scene.Offline();
		GameObject dad = Object.Instantiate(g.Prefab("dadObj"));
		// Movement scripts on the spawned dad and on DadCam are turned off so that only the test
		// moves the player.
		dad.GetComponent<NetworkMovement>().enabled = g.FindAny("DadCam").GetComponent<NetworkMovement>().enabled = false;
		PickUpObject plate = g.Find("Plate").GetComponent<PickUpObject>();
		dad.transform.position = plate.transform.position + new Vector3(0, 0, -2);
		g.Frame();
		g.Run(() => plate.SendMessage("PickUp", dad.transform));
		// The dad moves 3 units along x, and the held plate should follow beyond x = -10.
		dad.transform.position += new Vector3(3, 0, 0);
		g.Frames(50);
		Assert.True(plate.held);
		Assert.True(plate.transform.position.x > -10);
		g.Press("q");
		g.Frames(2);
		Assert.False(plate.held);
		Assert.True(plate.GetComponent<Rigidbody>().useGravity);
		g.Run(() => plate.SendMessage("PickUp", dad.transform));
		g.Frames(2);
		dad.transform.position += new Vector3(20, 0, 0); // too far: it is put down
		g.Frames(2);
		Assert.False(plate.held);
	}

	[Fact]
	public void TagsAndLayersDecideWhatThePlayersSee()
	{
		Match m = Scene.Started();
		Game dad = m.DadGame, baby = m.BabyGame;
		// Radio components serve as generic fixtures that differ only in tag and layer, so the
		// sight text depends on those alone.
		m.Both(() => Scene.Fixture<Radio>("Lamp", "Turn On", 904, new Vector3(-12, 1, 0)));
		m.Both(() => Scene.Fixture<Radio>("Vase", "Use", 905, new Vector3(-12, 1, 4)));
		m.Both(() => Scene.Fixture<Radio>("Wall", "Untagged", 906, new Vector3(-12, 1, -4)));
		m.Both(() => { Radio r = Scene.Fixture<Radio>("Hidden", "Open", 907, new Vector3(-12, 1, -8)); r.gameObject.layer = 9; return r; });
		m.Both(() => { Radio r = Scene.Fixture<Radio>("Toy", "Untagged", 908, new Vector3(-12, 1, -12)); r.gameObject.layer = 20; return r; });
		m.Frames(2);
		// Expected texts: "Turn On" gives action plus name, "Use" gives the name only, untagged or
		// layer 9 gives nothing, and an untagged object on layer 20 gives its name.
		string[] expected = { "Turn On Lamp", "Vase", "", "", "Toy" };
		for (int i = 0; i < 5; i++)
		{
			Look(m, baby, "Baby", new Vector3(-12, 1, new[] { 0, 4, -4, -8, -12 }[i]));
			Assert.Equal(expected[i], Sight(m, baby));
		}
		Assert.Equal(Color.yellow.r, m.Get<Image>(baby, "Reticle").color.r);

		string pills = Item(dad, "Pills");
		Look(m, dad, "Dad", dad.Find(pills).transform.position);
		Assert.Equal("Grab Pills", Sight(m, dad));
		Assert.Equal(Color.yellow.r, m.Get<Image>(dad, "Reticle").color.r);
		// The point is raised 0.4 above the baby's position; looking there shows "Baby" and
		// activates Dad's BabyStatus panel.
		Look(m, dad, "Dad", dad.Find("Baby").transform.position + new Vector3(0, 0.4f, 0));
		Assert.Equal("Baby", Sight(m, dad));
		Assert.True(dad.Find("BabyStatus(Clone)").activeSelf);
	}
}
