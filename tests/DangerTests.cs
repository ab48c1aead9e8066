/*
 * Tests of the Baby's dangers and health. DangerTests plays a networked match: each player acts on
 * its own instance, and the result is checked on both. HealthRuleTests builds one offline instance
 * holding both avatars, sets the fields of BabyStats and its fixtures directly, and reads back
 * colours, bars, menus and flags. The helpers aim a player's camera at a target through
 * Match.Face, check the prompt in SightText and press e.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

// The Baby's dangers and health.
public class DangerTests
{
	/// <summary>
	/// Face places the camera one unit from the target; the two frames that follow let the sight
	/// text catch up.
	/// </summary>
	static void Look(Match m, Game g, string who, Vector3 at) { m.Face(g, who, at); m.Frames(2); }

	static string Grab(Match m, Game g, string who, string item)
	{
		// Food is tagged Food and everything else Grab. The name must be the item plus exactly
		// five characters, so "Knife" matches "Knife01001" but not "Knife Block01001". The name is
		// returned so callers can check later that the item is gone.
		string name = g.Run(() => GameObject.FindGameObjectsWithTag(item == "Baby Food" ? "Food" : "Grab").First(o => o.name.StartsWith(item) && o.name.Length == item.Length + 5).name);
		Look(m, g, who, g.Find(name).transform.position);
		m.Press(g, "e");
		m.Frames(3);
		return name;
	}

	/// <summary>
	/// The prompt is checked before pressing e, so a wrong target fails here rather than later.
	/// </summary>
	static void UseOn(Match m, Game g, string who, string target, string expected)
	{
		Look(m, g, who, g.Find(target).transform.position);
		Assert.Equal(expected, m.Get<Text>(g, "SightText").text);
		m.Press(g, "e");
		m.Frames(3);
	}

	/// <summary>
	/// One long match: the Baby eats moldy food and falls sick on both instances, and the Dad cures
	/// it with pills. Baby food then lowers its sickness by about 10. A knife freezes the Dad for a
	/// while. A fork in an outlet ends the match as a win for the Baby.
	/// </summary>
	[Fact]
	public void TheBabyFallsSickIsHealedHurtsTheDadAndDies()
	{
		Match m = Scene.Started();
		Game dad = m.DadGame, baby = m.BabyGame;
		BabyStats[] stats = m.games.Select(g => g.Find("Baby").GetComponent<BabyStats>()).ToArray();
		// Both builds a Moldy Food fixture at the same spot on each instance.
		MakeSick[] mold = m.Both(() => Scene.Fixture<MakeSick>("Moldy Food", "Eat", 941, new Vector3(-8, 1, 2)));
		foreach (MakeSick s in mold) { s.sicknessFactor = 10; s.empty = true; }
		m.Frames(260);
		Look(m, dad, "Dad", dad.Find("Baby").transform.position);
		// Before anything happens, the Dad reads the Baby's status as Perfect.
		Assert.Equal("Status: Perfect", dad.Find("Status").GetComponent<Text>().text);
		Look(m, baby, "Baby", mold[0].transform.position);
		Assert.Equal("Eat Moldy Food", m.Get<Text>(baby, "SightText").text);
		m.Press(baby, "e");
		m.Frames(100);
		// Sickness is set on both instances, not only on the Baby's.
		Assert.All(stats, s => Assert.True(s.sick && s.sickness > 5));
		Assert.All(mold, s => Assert.Equal("Empty", s.tag));

		string pills = Grab(m, dad, "Dad", "Pills");
		UseOn(m, dad, "Dad", "Baby", "Use Pills on Baby");
		m.Frames(2);
		Assert.All(stats, s => Assert.False(s.sick));
		Assert.All(m.games, g => Assert.Null(g.Find(pills)));

		dad.Run(() => PhotonNetwork.Instantiate("Baby Food", new Vector3(-4, 1, 2), Quaternion.identity, 0));
		m.Frames(2);
		// The reading is taken from the first instance; both must then fall by 9 to 11, so a value
		// of 30 must end between 19 and 21.
		float before = stats[0].sickness;
		Grab(m, dad, "Dad", "Baby Food");
		UseOn(m, dad, "Dad", "Baby", "Use Baby Food on Baby");
		m.Frames(100);
		Assert.All(stats, s => Assert.InRange(s.sickness, before - 11, before - 9));

		dad.Run(() => PhotonNetwork.Instantiate("Knife", new Vector3(-2, 1, 2), Quaternion.identity, 0));
		m.Frames(2);
		Grab(m, baby, "Baby", "Knife");
		UseOn(m, baby, "Baby", "Dad", "Use Knife on Dad");
		FirstPersonController fps = dad.Find("Dad").GetComponent<FirstPersonController>();
		// The Dad's controls are off on his own instance at once, and his hurt sound has played
		// once on each instance.
		Assert.False(fps.enabled);
		Assert.All(m.games, g => Assert.Equal(1, g.Find("Dad").GetComponent<AudioSource>().plays));
		m.Frames(100);
		Assert.True(fps.enabled);
		// After 100 frames the Dad can move again, while the Baby's instance keeps its copy of the
		// Dad's controller off.
		Assert.False(baby.Find("Dad").GetComponent<FirstPersonController>().enabled);

		Grab(m, baby, "Baby", "Fork");
		UseOn(m, baby, "Baby", "Power Outlet", "Use Fork on Power Outlet");
		// Menu 2 with the Baby's win camera, and heat over 100 on both instances, mark the Baby's
		// win.
		Assert.True(m.Until(() => m.games.All(g => m.Get<MenuController>(g, "InGameMenu").curMenu == 2), 5));
		Assert.All(m.games, g => Assert.True(g.Find("BabyWinCam").activeSelf));
		Assert.All(stats, s => Assert.True(s.heat > 100));
	}

	/// <summary>
	/// Builds a bath into each instance's level, puts the Baby in it and lets the Dad turn on the
	/// tap. Both instances must then report drowning, and no exception may be logged.
	/// </summary>
	[Fact]
	public void ABathInTheLevelDrownsTheBabyOnceFull()
	{
		// Print is cleared so this match writes no lines.
		Match m = new Match(5) { Print = null };
		foreach (Game g in m.games)
		{
			// The original builder is kept first, so that the replacement can call it without
			// calling itself.
			System.Action<int> level = g.BuildLevel;
			g.BuildLevel = l =>
			{
				level(l);
				TubHandle tub = Scene.Fixture<TubHandle>("Tub", "Turn On", 951, new Vector3(-8, 1, 8));
				// The particles and the sound share one object.
				tub.particleSys = tub.sinkSound = new GameObject("TubWater");
				tub.particleSys.AddComponent<ParticleSystem>();
				BathWater water = (tub.water = new GameObject("BathWater")).AddComponent<BathWater>();
				// Water that fills at 1 unit per second up to a height of 1 becomes deep enough to
				// drown in at 0.5.
				water.fillSpeed = water.fullHeight = 1;
				water.drownHeight = 0.5f;
				// A trigger at the Baby's spot sends ToggleBaby to the water as the Baby enters or
				// leaves.
				SendObjMessage bath = Host.Add<SendObjMessage>("Bath");
				bath.With<BoxCollider>().isTrigger = true;
				bath.transform.position = new Vector3(-8, 1, 6);
				bath.obj = water.gameObject;
				bath.message = "ToggleBaby";
			};
		}
		Assert.True(m.Start());
		// The Baby is moved only on its own instance; the drowning check on both shows that the
		// state reaches the other.
		m.BabyGame.Find("Baby").transform.position = new Vector3(-8, 1, 6);
		m.Frames(5);
		m.Send(m.DadGame, "Tub", "Interact");
		m.Frames(100);
		Assert.All(m.games, g => Assert.True(g.Find("Baby").GetComponent<BabyStats>().drowning));
		Assert.DoesNotContain(m.games.SelectMany(g => g.Log), l => l.StartsWith("Exception"));
	}
}

// The rules of the Baby's health, offline (PhotonNetwork not connected).
public class HealthRuleTests
{
	/// <summary>
	/// One offline instance holding both avatars, with one frame run so their setup has happened.
	/// </summary>
	static BabyStats Baby(out Game g)
	{
		g = Scene.Offline();
		Object.Instantiate(g.Prefab("dadObj"));
		BabyStats stats = Object.Instantiate(g.Prefab("babyObj")).GetComponent<BabyStats>();
		stats.GetComponent<NetworkMovement>().enabled = false; // offline, it would pin the avatar to its last synced place
		g.Frame();
		return stats;
	}

	/// <summary>
	/// Sums the absolute red, green and blue differences and ignores alpha, so (1, 0.5, 0.5)
	/// against (0.98, 0.52, 0.5) differs by 0.04 and passes.
	/// </summary>
	static void Near(Color expected, Color actual)
	{
		Assert.True(System.Math.Abs(expected.r - actual.r) + System.Math.Abs(expected.g - actual.g) + System.Math.Abs(expected.b - actual.b) < 0.05f, expected + " != " + actual);
	}

	/// <summary>
	/// Whichever condition is worst sets both the Baby's tint and the health bar. Sickness 50 gives
	/// half green and half fill. Heat 80 while cooking overrides it with 0.8 red and 0.2 fill.
	/// Drowning at 90 tints blue and darkens the bar.
	/// </summary>
	[Fact]
	public void TheWorstConditionColoursTheBabyAndTheHealthBar()
	{
		Game g;
		BabyStats stats = Baby(out g);
		Image health = stats.healthObj = g.FindAny("HealthObj").GetComponent<Image>();
		stats.sickness = 50;
		g.Frame();
		Near(Color.Lerp(Color.white, Color.green, 0.5f), stats.babyRend.material.GetColor("_Color"));
		Assert.Equal(0.5f, health.fillAmount, 2);

		stats.heat = 80;
		stats.SendMessage("CookingOn");
		g.Frame();
		Near(Color.Lerp(Color.white, new Color(1, 0, 0), 0.8f), stats.babyRend.material.GetColor("_Color"));
		Assert.Equal(0.2f, health.fillAmount, 1);
		stats.SendMessage("CookingOff");
		// Once cooking stops, heat falls from 80 to about 40 in two seconds, below the sickness of
		// 50, so the green tint returns.
		g.Seconds(2);
		Assert.InRange(stats.heat, 35, 45);
		Near(Color.Lerp(Color.white, Color.green, 0.5f), stats.babyRend.material.GetColor("_Color"));

		stats.SendMessage("DrowningOn");
		stats.drownness = 90;
		g.Frame();
		Near(Color.Lerp(Color.white, new Color(0, 0, 1), 0.9f), stats.babyRend.material.GetColor("_Color"));
		Near(Color.Lerp(Color.white, Color.black, 0.9f), health.color);
		stats.SendMessage("DrowningOff");
		g.Frame();
		// Turning drowning off resets drownness to zero.
		Assert.Equal(0, stats.drownness);
	}

	/// <summary>
	/// A fresh instance is built for each cause. Any value past 100 must show menu 2 and the death
	/// camera, turn off the controls, and set the death animation and the dead head bone.
	/// </summary>
	[Fact]
	public void SicknessHeatOrDrowningPast100KillTheBaby()
	{
		foreach (string cause in new[] { "sickness", "heat", "drownness" })
		{
			Game g;
			BabyStats stats = Baby(out g);
			if (cause == "sickness") stats.sickness = 101;
			// Heat is set together with CookingOn, and drownness is set after DrowningOn, matching
			// the order used in the test above.
			if (cause == "heat") { stats.heat = 101; stats.SendMessage("CookingOn"); }
			if (cause == "drownness") { stats.SendMessage("DrowningOn"); stats.drownness = 101; }
			g.Frames(2);
			Assert.Equal(2, g.FindAny("InGameMenu").GetComponent<MenuController>().curMenu);
			Assert.True(stats.deathCam.activeSelf);
			Assert.False(stats.controlScript.enabled);
			Assert.True(stats.babyModel.GetComponent<Animator>().GetBool("Death"));
			Assert.True(stats.headBone.GetComponent<ParRotation>().dead);
		}
	}

	/// <summary>
	/// The Dad's fork does nothing, and the Dad's cover blocks the outlet, so the Baby's fork then
	/// gives no heat. An uncovered spare outlet used by the Baby with a knife heats it past 50
	/// within 0.6 s.
	/// </summary>
	[Fact]
	public void OutletsShockOnlyUncoveredAndOnlyTheBaby()
	{
		Game g;
		BabyStats stats = Baby(out g);
		GameObject outlet = g.Find("Power Outlet");
		PowerOutlet spare = Scene.Fixture<PowerOutlet>("Power Outlet", "Use", 0, new Vector3(20, 0, 20));
		g.Frame();
		// Each argument pair gives the item's name first and the user second.
		g.Run(() => outlet.SendMessage("UseInteract", new[] { "Fork01001", "Dad" }));
		g.Run(() => outlet.SendMessage("UseInteract", new[] { "Power Outlet Covers01002", "Dad" }));
		g.Run(() => outlet.SendMessage("UseInteract", new[] { "Fork01001", "Baby" }));
		g.Seconds(1);
		Assert.Equal("Power Outlet (Blocked)", outlet.name);
		Assert.Equal(0, stats.heat);
		g.Run(() => spare.SendMessage("UseInteract", new[] { "Knife01001", "Baby" }));
		g.Seconds(0.6f);
		Assert.True(stats.heat > 50 && stats.cooking);
	}

	[Fact]
	public void OvenAndBathHurtTheBabyOnlyWhileItIsInside()
	{
		Game g;
		BabyStats stats = Baby(out g);
		// An oven and a tub each come with a trigger in front that sends ToggleBaby, so the Baby
		// counts as inside only while it stands there.
		Oven oven = Scene.Fixture<Oven>("Oven", "Turn On", 0, new Vector3(20, 0, 0));
		oven.coilRenderer = oven.gameObject.AddComponent<Renderer>();
		oven.canCook = true;
		SendObjMessage front = Host.Add<SendObjMessage>("OvenFront");
		front.With<BoxCollider>().isTrigger = true;
		front.transform.position = new Vector3(20, 0, -1);
		front.obj = oven.gameObject;
		front.message = "ToggleBaby";
		TubHandle tub = Scene.Fixture<TubHandle>("Tub", "Turn On", 0, new Vector3(30, 0, 0));
		tub.particleSys = new GameObject("TubWater");
		tub.particleSys.AddComponent<ParticleSystem>();
		tub.sinkSound = new GameObject("TubSound");
		BathWater water = Host.Add<BathWater>("BathWater");
		water.fillSpeed = water.emptySpeed = water.fullHeight = 1;
		water.drownHeight = 0.5f;
		tub.water = water.gameObject;
		SendObjMessage bath = Host.Add<SendObjMessage>("Bath");
		bath.With<BoxCollider>().isTrigger = true;
		bath.transform.position = new Vector3(30, 0, -1);
		bath.obj = water.gameObject;
		bath.message = "ToggleBaby";
		g.Seconds(2.1f);

		stats.transform.position = new Vector3(20, 0, -1);
		g.Run(() => oven.SendMessage("Interact"));
		g.Seconds(1);
		Assert.True(oven.babyOn && stats.cooking);
		// One second with the Baby in front of a cooking oven gives heat between 9 and 12, about
		// 10 per second.
		Assert.InRange(stats.heat, 9, 12);
		stats.transform.position = Vector3.zero;
		g.Frames(2);
		// Two frames after the Baby steps away, neither the oven nor the Baby is cooking.
		Assert.False(oven.babyOn || stats.cooking);

		stats.transform.position = new Vector3(30, 0, -1);
		g.Run(() => tub.SendMessage("Interact"));
		g.Seconds(2);
		Assert.True(water.babyIn && stats.drowning);
		Assert.True(stats.drownness > 5);
		// A second Interact turns the tub off; 1.5 s later the Baby is no longer drowning.
		g.Run(() => tub.SendMessage("Interact"));
		g.Seconds(1.5f);
		Assert.False(stats.drowning);
	}

	/// <summary>
	/// With no Baby in the scene, the handlers for eating, the oven trigger and the food's RPC must
	/// all return. They run on a worker thread, so a handler that waits forever for a Baby fails
	/// the 5-second wait instead of stalling the test run.
	/// </summary>
	[Fact]
	public void NoBabyInTheSceneHangsNothing()
	{
		Game g = Scene.Offline();
		MakeSick mold = Scene.Fixture<MakeSick>("Moldy Food", "Eat", 0, Vector3.zero);
		mold.empty = true;
		Oven oven = Scene.Fixture<Oven>("Oven", "Turn On", 0, new Vector3(20, 0, 0));
		oven.canCook = true;
		g.Frame();
		System.Action noBaby = () => { mold.SendMessage("Interact"); oven.SendMessage("ToggleBaby"); mold.SendMessage("RPCInteract"); };
		Assert.True(System.Threading.Tasks.Task.Run(() => g.Run(noBaby)).Wait(5000));
		Assert.False(oven.babyOn);
		// The food still empties, and the oven does not count a Baby.
		Assert.Equal("Empty", mold.tag);
	}

	/// <summary>
	/// With heat 65 while cooking and sickness 2, the status texts, the see-through tint and the
	/// pills are checked. Pills cure only when the Dad uses them, and they are then removed.
	/// </summary>
	[Fact]
	public void StatusTextSeeThroughAndPillsFollowTheBabysState()
	{
		Game g;
		BabyStats stats = Baby(out g);
		BabyStatusText status = Object.Instantiate(g.Prefab("BabyStatus")).GetComponent<BabyStatusText>();
		BabySeeThrough see = g.Find("BabyBodyMesh").GetComponent<BabySeeThrough>();
		// A bare object with the pills' name is enough for UseInteract to find and remove.
		new GameObject("Pills01001");
		stats.heat = 65;
		stats.SendMessage("CookingOn");
		stats.SendMessage("MakeSick", 2f);
		g.Run(() => see.SendMessage("SetAsSee"));
		g.Frames(3);
		Assert.Equal("Status: Bad", status.statusTxt.text);
		Assert.StartsWith("Temperature 104.", status.tempTxt.text);
		Assert.StartsWith("Health: 99.", status.healthTxt.text);
		Assert.Equal("Oxygen: 100.0%", status.oxyTxt.text);
		// The occlusion tint runs from green to red by heat over 100, here 0.65 of the way.
		Near(Color.Lerp(Color.green, new Color(1, 0, 0), stats.heat / 100), see.GetComponent<Renderer>().material.GetColor("_OcclusionColor"));

		g.Run(() => stats.SendMessage("UseInteract", new[] { "Pills01001", "Baby" }));
		g.Seconds(0.5f);
		// The Baby using pills on itself does not cure it.
		Assert.True(stats.sick);
		g.Run(() => stats.SendMessage("UseInteract", new[] { "Pills01001", "Dad" }));
		g.Seconds(0.5f);
		Assert.False(stats.sick);
		Assert.Null(g.Find("Pills01001"));
	}
}
