/*
 * Checks the household interaction scripts by building fixtures with Scene.Fixture, sending them
 * Interact, UseInteract or LockCabinet messages, running frames, and asserting on tags, names,
 * states and components. Online tests build one copy per instance with Both, so each instance
 * holds a fixture with the same view id. Messages are sent only in Dad's instance, yet the asserts
 * loop over both games, so they pass only if the effect reaches the other instance too. Offline
 * tests use one unconnected instance from Scene.Offline, and the last test covers scenery scripts
 * that act by themselves each frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The household fixtures, online (an RPC runs in both instances) and offline.
public class FixtureTests
{
	/// <summary>
	/// Holds one instance's set of fixtures, so Build can run once per instance and the results can
	/// be indexed by game.
	/// </summary>
	class House8
	{
		public Door door; public LightSwitch light; public Sink sink; public TubHandle tub; public BathWater water;
		public ToiletLid lid; public PianoKey key; public Oven oven; public OvenLock ovenLock; public Cabinet ovenDoor;
		public GlassTable table; public Drawer drawer, lower; public Cabinet1 cabinet1; public Door1 door1;
	}

	static GameObject Obj(string name) { return new GameObject(name); }

	/// <summary>
	/// Places each fixture at its own x along z = -12 with a distinct view id from 911 to 924, then
	/// fills in the references its script reads. It reads Game.Current for the table prefab, so it
	/// must be called with the intended instance current.
	/// </summary>
	static House8 Build()
	{
		House8 h = new House8();
		Material on = new Material("On"), off = new Material("Off");
		h.door = Scene.Fixture<Door>("Door", "Open", 911, new Vector3(0, 1, -12));
		h.door.dir = 1;
		h.light = Scene.Fixture<LightSwitch>("Light Switch", "Turn On", 912, new Vector3(1, 1, -12));
		h.light.lights = new[] { Obj("Bulb") };
		// The bulb starts inactive, so finding it active later shows that the switch turned it on.
		h.light.lights[0].SetActive(false);
		h.light.lightObj = new[] { Obj("Lamp") };
		h.light.lightObj[0].AddComponent<Renderer>();
		h.light.lightOnMat = on;
		h.light.lightOffMat = off;
		h.sink = Scene.Fixture<Sink>("Sink", "Turn On", 913, new Vector3(2, 1, -12));
		h.sink.particleSys = Obj("SinkWater");
		h.sink.particleSys.AddComponent<ParticleSystem>();
		h.sink.sinkSound = Obj("SinkSound");
		h.tub = Scene.Fixture<TubHandle>("Tub", "Turn On", 914, new Vector3(3, 1, -12));
		// The tub reuses the sink's particle object and gets its own sound object.
		h.tub.particleSys = h.sink.particleSys;
		h.tub.sinkSound = Obj("TubSound");
		h.water = Obj("BathWater").AddComponent<BathWater>();
		// With fill speed and full height both 1, the later check that the water rose above y =
		// 0.9 is reachable within the frames the tests run.
		h.water.fillSpeed = h.water.emptySpeed = h.water.fullHeight = 1;
		h.water.drownHeight = 0.5f;
		h.tub.water = h.water.gameObject;
		h.lid = Scene.Fixture<ToiletLid>("Toilet Lid", "Open", 915, new Vector3(4, 1, -12));
		h.lid.rotAxis = Vector3.right;
		h.key = Scene.Fixture<PianoKey>("Piano Key", "Play", 916, new Vector3(5, 1, -12));
		h.key.gameObject.AddComponent<AudioSource>();
		h.oven = Scene.Fixture<Oven>("Oven", "Turn On", 917, new Vector3(6, 1, -12));
		h.oven.coilRenderer = Obj("Coils").AddComponent<Renderer>();
		// The oven door is built before the lock because the lock keeps a reference to the door's
		// GameObject; the tests expect the door to be renamed "Oven Door (Locked)".
		h.ovenDoor = Scene.Fixture<Cabinet>("Oven Door", "Open", 919, new Vector3(7, 1, -12));
		h.ovenDoor.lockSound = Obj("LockSound");
		h.ovenLock = Scene.Fixture<OvenLock>("Oven Lock", "Lock", 918, new Vector3(8, 1, -12));
		h.ovenLock.gameObject.AddComponent<Image>();
		h.ovenLock.OvenDoor = h.ovenDoor.gameObject;
		h.ovenLock.lockedColor = Color.yellow;
		h.table = Scene.Fixture<GlassTable>("Glass Table", "Use", 920, new Vector3(9, 1, -12));
		// The test asserts only that the table itself is deactivated, not on what spawns in its
		// place.
		h.table.brokenTable = Game.Current.Prefab("Sound");
		h.table.spawnPos = h.table.transform;
		// The lower drawer depends on the drawer above it; once that one is open, the lower drawer
		// refuses to open.
		h.lower = Scene.Fixture<Drawer>("Drawer", "Open", 922, new Vector3(10, 1, -12));
		h.drawer = Scene.Fixture<Drawer>("Drawer", "Open", 921, new Vector3(10, 2, -12));
		h.lower.dependentD = h.drawer;
		h.cabinet1 = Scene.Fixture<Cabinet1>("Cabinet", "Open", 923, new Vector3(11, 1, -12));
		h.door1 = Scene.Fixture<Door1>("Door", "Open", 924, new Vector3(12, 1, -12));
		return h;
	}

	[Fact]
	public void FixturesDoTheirJobInBothInstances()
	{
		Match m = Scene.Started();
		Game dad = m.DadGame;
		House8[] h = m.Both(Build);
		// Picks the House8 built inside Dad's instance by checking whether Dad's game is games[0].
		House8 mine = h[dad == m.games[0] ? 0 : 1];
		m.Frames(2);
		// Each interaction is triggered only in Dad's instance; the loop below checks the result
		// in both.
		foreach (Component c in new Component[] { mine.door, mine.light, mine.sink, mine.tub, mine.lid, mine.key, mine.oven, mine.ovenLock, mine.drawer, mine.cabinet1 })
			dad.Run(() => c.SendMessage("Interact"));
		// The radio is reached the way a player would reach it, by facing it and pressing "e",
		// rather than by a message.
		m.Face(dad, "Dad", dad.Find("Radio").transform.position);
		m.Frames(2);
		m.Press(dad, "e");
		// UseInteract receives a two-element array of the item name and the player name.
		dad.Run(() => mine.table.SendMessage("UseInteract", new[] { "Hammer01001", "Dad" }));
		// 150 frames give the door time to swing past 80 degrees and the bath water time to rise.
		m.Frames(150);
		foreach (Game g in m.games)
		{
			House8 x = h[g == m.games[0] ? 0 : 1];
			Assert.Equal("Close", x.door.tag);
			Assert.True(Quaternion.Angle(x.door.startRot, x.door.transform.rotation) > 80);
			Assert.True(x.light.lights[0].activeSelf);
			Assert.Equal("On", x.light.lightObj[0].GetComponent<Renderer>().materials[0].name);
			Assert.True(x.sink.state && x.sink.particleSys.GetComponent<ParticleSystem>().enableEmission);
			Assert.Equal("Turn Off", x.tub.tag);
			Assert.True(x.water.transform.position.y > 0.9f);
			Assert.Equal("Open", x.lid.tag);
			Assert.Equal(1, x.key.aud.plays);
			Assert.True(x.oven.state);
			// The oven coils are expected to glow with the colour (1, 0.15, 0) scaled by 3.
			Assert.Equal(new Color(1, 0.15f, 0) * 3, x.oven.coilRenderer.emissive);
			Assert.True(x.ovenLock.locked);
			Assert.Equal("Oven Door (Locked)", x.ovenDoor.name);
			Assert.False(x.table.gameObject.activeSelf);
			Assert.Equal("Close", x.drawer.tag);
			Assert.Equal(x.drawer.endPos, x.drawer.target);
			Assert.True(x.cabinet1.state);
			Assert.True(g.FindAny("Radio").GetComponent<AudioSource>().mute);
		}
		// With the upper drawer already open, the lower drawer shows its refusal in Dad's instance
		// and keeps its "Open" tag in both.
		dad.Run(() => mine.lower.SendMessage("Interact"));
		m.Frames(2);
		Assert.Equal("You can't open this drawer!", m.Get<Text>(dad, "ActionText").text);
		Assert.All(h, x => Assert.Equal("Open", x.lower.tag));

		// Two interacts in a row should leave door1 tagged "Open" with its collider enabled in
		// both instances.
		dad.Run(() => mine.door1.SendMessage("Interact"));
		dad.Run(() => mine.door1.SendMessage("Interact"));
		m.Frames(2);
		Assert.All(h, x => Assert.True(x.door1.tag == "Open" && x.door1.GetComponent<Collider>().enabled));
	}

	[Fact]
	public void LockedCabinetsOpenOnlyFromTheirOpenSide()
	{
		Match m = Scene.Started();
		Game dad = m.DadGame, baby = m.BabyGame;
		// Five cabinets at different heights and positions, each built in both instances with a
		// shared view id, so every lock or open can be checked on both copies.
		Cabinet[] low = m.Both(() => Scene.Fixture<Cabinet>("Cabinet", "Open", 931, new Vector3(-8, 0, 8)));
		Cabinet[] high = m.Both(() => Scene.Fixture<Cabinet>("Cabinet", "Open", 932, new Vector3(-8, 3, 8)));
		Cabinet1[] side = m.Both(() => Scene.Fixture<Cabinet1>("Cabinet", "Open", 933, new Vector3(-8, 1, 8)));
		Cabinet2[] upper = m.Both(() => Scene.Fixture<Cabinet2>("Cabinet", "Open", 934, new Vector3(-4, 3, 8)));
		Cabinet2[] under = m.Both(() => Scene.Fixture<Cabinet2>("Cabinet", "Open", 935, new Vector3(-4, 3, 10)));
		// The Cabinet2 fixtures get dir = 1 and use their own GameObject as the lock sound.
		foreach (Cabinet2[] c in new[] { upper, under })
			for (int i = 0; i < 2; i++) { c[i].dir = 1; c[i].lockSound = c[i].gameObject; }
		// The under cabinet depends on the upper one; this is what produces the refusal checked at
		// the end.
		for (int i = 0; i < 2; i++) { low[i].lockSound = high[i].lockSound = side[i].lockSound = low[i].gameObject; under[i].dependentC = upper[i]; }
		m.Frames(2);
		// d indexes Dad's copies and b the baby's; with two games, b is always the other index.
		int d = dad == m.games[0] ? 0 : 1, b = 1 - d;
		// Four cabinets are locked from Dad's instance; the under cabinet is left unlocked.
		foreach (Component c in new Component[] { low[d], high[d], side[d], upper[d] }) dad.Run(() => c.SendMessage("LockCabinet"));
		m.Frames(3);
		Assert.All(low.Concat(high), c => Assert.True(c.locked));

		// The low locked cabinet refuses the baby and stays shut in both instances.
		baby.Run(() => low[b].SendMessage("Interact"));
		m.Frames(2);
		Assert.Equal("This Cabinet is Locked", m.Get<Text>(baby, "ActionText").text);
		Assert.All(low, c => Assert.False(c.state));
		// The high locked cabinet still opens for the baby and is left tagged "Close".
		baby.Run(() => high[b].SendMessage("Interact"));
		m.Frames(2);
		Assert.All(high, c => Assert.True(c.state && c.tag == "Close"));

		// Cabinet1 shows its own locked message, which differs from the one Cabinet shows.
		baby.Run(() => side[b].SendMessage("Interact"));
		m.Frames(2);
		Assert.Equal("This is Locked", m.Get<Text>(baby, "ActionText").text);

		// The upper Cabinet2 refuses the baby but opens for Dad after 40 frames.
		baby.Run(() => upper[b].SendMessage("Interact"));
		m.Frames(2);
		Assert.Equal("This Cabinet is Locked", m.Get<Text>(baby, "ActionText").text);
		dad.Run(() => upper[d].SendMessage("Interact"));
		m.Frames(40);
		Assert.All(upper, c => Assert.True(c.state));
		// The under cabinet was never locked, yet it refuses because the upper cabinet it depends
		// on is open.
		baby.Run(() => under[b].SendMessage("Interact"));
		m.Frames(2);
		Assert.Equal("You can't open this cabinet!", m.Get<Text>(baby, "ActionText").text);
		Assert.All(under, c => Assert.False(c.state));
	}

	[Fact]
	public void OfflineFixturesTakeTheirOwnBranch()
	{
		Game g = Scene.Offline();
		House8 h = Build();
		// A plain Cabinet that is not part of Build, with view id 0, and a prefab to spawn when it
		// opens.
		Cabinet cab = Scene.Fixture<Cabinet>("Cabinet", "Open", 0, Vector3.zero);
		cab.cabOpen = g.Prefab("Sound");
		g.Frames(2);
		// Each fixture is interacted with once, directly by message, in the single offline
		// instance.
		foreach (Component c in new Component[] { h.door, h.door1, h.light, h.sink, h.tub, h.lid, h.oven, h.ovenLock, h.drawer, cab })
			g.Run(() => c.SendMessage("Interact"));
		g.Run(() => h.table.SendMessage("UseInteract", new[] { "Hammer01001", "Dad" }));
		g.Run(() => g.FindAny("Radio").SendMessage("Interact"));
		// Seconds runs ceil(2.5 / deltaTime) + 1 frames; at a deltaTime of 0.02 that would be 126
		// frames.
		g.Seconds(2.5f);
		Assert.Equal("Close", h.door.tag);
		Assert.Equal("Close", h.door1.tag);
		Assert.True(h.light.lights[0].activeSelf && h.sink.state && h.oven.state && h.ovenLock.locked);
		Assert.Equal("Turn Off", h.tub.tag);
		Assert.True(h.water.transform.position.y > 0.9f);
		Assert.Equal("Open", h.lid.tag);
		Assert.Equal("Oven Door (Locked)", h.ovenDoor.name);
		Assert.False(h.table.gameObject.activeSelf);
		Assert.True(Vector3.Distance(h.drawer.transform.position, h.drawer.endPos) < 0.01f);
		Assert.True(cab.state);
		// Opening offline leaves the cabinet's rigidbody with no constraints.
		Assert.Equal(RigidbodyConstraints.None, cab.GetComponent<Rigidbody>().constraints);
		Assert.True(g.FindAny("Radio").GetComponent<AudioSource>().mute);

		// Locking renames the cabinet with a "(Locked)" suffix. A later Interact, run without
		// frames, must leave the already-open state true.
		g.Run(() => cab.SendMessage("LockCabinet"));
		g.Frames(2);
		Assert.Equal("Cabinet (Locked)", cab.name);
		Assert.True(cab.locked);
		g.Run(() => cab.SendMessage("Interact"));
		Assert.True(cab.state);
	}

	[Fact]
	public void SceneryMovesAndCleansItselfUp()
	{
		Game g = Scene.Offline();
		TV tv = Obj("TV").AddComponent<TV>();
		tv.gameObject.AddComponent<Renderer>().materials = new[] { new Material("Frame"), new Material("Screen") };
		tv.movTexture = new MovieTexture();
		Fan fan = Obj("Fan").AddComponent<Fan>();
		// At 90 degrees per second, about 1.2 s of frames turns the fan near 108 degrees, inside
		// the 100 to 115 range asserted below.
		fan.rotSpeed = 90;
		DayToNight sun = Obj("Sun").AddComponent<DayToNight>();
		DestroyTimer timer = Obj("Smoke").AddComponent<DestroyTimer>();
		// A 0.5 s timer has run out before 1.2 s, so the destroyed component compares as false.
		timer.timeToDestroy = 0.5f;
		// RemoveClone should strip the "(Clone)" suffix from the object's name.
		GameObject clone = Obj("Plate(Clone)");
		clone.AddComponent<RemoveClone>();
		MirrorCam mirror = Obj("Mirror").AddComponent<MirrorCam>();
		mirror.gameObject.AddComponent<Camera>();
		// The mirror's trigger sits at the origin and the visitor starts 5 units away, outside it.
		mirror.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		GameObject visitor = Obj("Dad");
		visitor.AddComponent<BoxCollider>();
		visitor.transform.position = new Vector3(5, 0, 0);
		ClockVisual clock = g.FindAny("WallClock").GetComponent<ClockVisual>();
		Vector3 camAt = g.FindAny("MenuCam").transform.position;
		g.Run(() => clock.SendMessage("StartTime"));
		g.Seconds(1.2f);

		Assert.True(tv.movTexture.isPlaying);
		Assert.Same(tv.movTexture, tv.GetComponent<Renderer>().materials[1].mainTexture);
		Assert.InRange(fan.transform.eulerAngles.y, 100, 115);
		Assert.True(Quaternion.Angle(Quaternion.identity, sun.transform.rotation) > 0.1f);
		Assert.False(timer);
		Assert.Equal("Plate", clone.name);
		Assert.True(Quaternion.Angle(Quaternion.identity, clock.mHand.rotation) > 6);
		Assert.NotEqual(camAt, g.FindAny("MenuCam").transform.position);
		Assert.True(g.FindAny("MenuCam").GetComponent<Camera>().enabled);
		// After being moved to (100, 0, 0), the menu camera is expected to stay within 0.1 of that
		// point a second later.
		g.FindAny("MenuCam").transform.position = camAt = new Vector3(100, 0, 0);
		g.Seconds(1);
		Assert.True(Vector3.Distance(camAt, g.FindAny("MenuCam").transform.position) < 0.1f);
		Assert.False(mirror.GetComponent<Camera>().enabled);

		// The mirror camera turns on only while isDad is set and the visitor is inside its
		// trigger, and turns off again when the visitor leaves.
		mirror.netManager.isDad = true;
		visitor.transform.position = Vector3.zero;
		g.Frame();
		Assert.True(mirror.GetComponent<Camera>().enabled);
		visitor.transform.position = new Vector3(5, 0, 0);
		g.Frame();
		Assert.False(mirror.GetComponent<Camera>().enabled);
	}
}
