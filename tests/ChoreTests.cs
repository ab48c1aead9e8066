/*
 * Tests of chores, power-ups, the game clock and the UI timers. Two of them run a networked match
 * from Scene.Started, act on the Dad's instance and check that both instances agree. The other two
 * build one offline instance with Scene.Offline and drive its components directly, advancing time
 * with Frame, Frames or Seconds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Chores, power-ups, the clock and the end.
public class ChoreTests
{
	/// <summary>
	/// Reads the large centre message as it stands on the given instance.
	/// </summary>
	static string Big(Match m, Game g) { return m.Get<Text>(g, "CenterBig").text; }

	/// <summary>
	/// Checks that both instances show the same chore list, that the dish chore completes on both,
	/// and that only the Dad is told. It then does the smoke detector chore by grabbing a battery
	/// and using it, and forces the remaining power-ups to check their effects.
	/// </summary>
	[Fact]
	public void ChoresGiveTheDadEachPowerUpOnce()
	{
		Match m = Scene.Started();
		Game dad = m.DadGame, baby = m.BabyGame;
		Text[] chores = m.Get<GameStateController>(dad, "GameStateController").textObj;
		// Every displayed chore line must be one of the controller's choreTexts, so the list is
		// drawn from that pool.
		Assert.All(chores, t => Assert.Contains(t.text, m.Get<GameStateController>(dad, "GameStateController").choreTexts));
		// Both instances show the same chore texts in the same order.
		Assert.All(m.games, g => Assert.Equal(chores.Select(t => t.text), m.Get<GameStateController>(g, "GameStateController").textObj.Select(t => t.text)));
		foreach (Game g in m.games)
			g.Run(() => { foreach (GameObject p in GameObject.FindGameObjectsWithTag("Untagged").Where(o => o.name == "Plate")) p.transform.position = new Vector3(-10, 1, -10); });
		m.Frames(2);
		Assert.All(m.games, g => Assert.True(m.Get<DishwareCount>(g, "DishHolder").isDone));
		Assert.Equal("Chore Completed", Big(m, dad));
		// The Baby's instance must not show the completion message; on failure the assertion
		// reports "leak" rather than the text.
		Assert.Equal("", Big(m, baby) == "Chore Completed" ? "leak" : "");
		Assert.StartsWith("Power up earned: ", m.Get<Text>(dad, "CenterSmall").text);

		// The detector's name carries the "(Needs Battery)" marker, and that full name is later
		// used to find it on both instances.
		string needs = dad.Find("GameStateController").GetComponent<GameStateController>().smokeDetector.name;
		Assert.StartsWith("Smoke Detector (Needs Battery)", needs);
		Assert.All(m.games, g => Assert.True(g.Find(needs)));
		// Game.Run hands back the lambda's value, here the name of the first Grab-tagged battery.
		string battery = dad.Run(() => GameObject.FindGameObjectsWithTag("Grab").First(o => o.name.StartsWith("Smoke Detector Battery")).name);
		m.Face(dad, "Dad", dad.Find(battery).transform.position);
		m.Frames(2);
		m.Press(dad, "e");
		m.Frames(2);
		Assert.Equal("Put battery in smoke detector", m.Get<Text>(dad, "CenterSmall").text);
		// The expected sight text confirms that the Dad's camera now faces the detector that needs
		// the battery.
		m.Face(dad, "Dad", new Vector3(0, 3, 0));
		m.Frames(2);
		Assert.Equal("Use Smoke Detector Battery on " + needs, m.Get<Text>(dad, "SightText").text);
		m.Press(dad, "e");
		m.Frames(3);
		// The battery is consumed on both instances and the detector holds it on both.
		Assert.All(m.games, g => Assert.True(g.FindAny("Smoke Detector").GetComponent<SmokeDectector>().hasBattery));
		Assert.All(m.games, g => Assert.Null(g.Find(battery)));
		Assert.Equal("Chore Complete!", Big(m, dad));

		dad.Run(() => dad.Find("Dad").SendMessage("RandomPowerUp"));
		dad.Run(() => dad.Find("Dad").SendMessage("RandomPowerUp")); // none is left: it returns
		m.Frames(2);
		// The Dad's body mesh is hidden on both instances. The see-through materials for the Baby
		// and for the layer-11 Grab items appear only on the Dad's instance; the last assertion
		// finds that item on the Baby's instance and checks it is not see-through.
		Assert.All(m.games, g => Assert.False(g.Find("DadBodyMesh").GetComponent<Renderer>().enabled));
		Assert.Equal("SeeThroughBaby", dad.Find("BabyBodyMesh").GetComponent<Renderer>().material.name);
		Assert.Equal("SeeThrough", dad.Find(dad.Run(() => GameObject.FindGameObjectsWithTag("Grab").First(o => o.layer == 11).name)).GetComponent<Renderer>().materials[0].name);
		Assert.NotEqual("SeeThrough", Scene.Run(baby, () => GameObject.FindGameObjectsWithTag("Grab").First(o => o.layer == 11)).GetComponent<Renderer>().materials[0].name);
	}

	/// <summary>
	/// Offline: ChooseChores fills two slots, and ToggleChore strikes them through. Moving a plate
	/// raises the dish count, and moving it back lowers it.
	/// </summary>
	[Fact]
	public void ChoreListIsChosenAndStruckThrough()
	{
		Game g = Scene.Offline();
		GameStateController gsc = g.Find("GameStateController").GetComponent<GameStateController>();
		DishwareCount dishes = g.Find("DishHolder").GetComponent<DishwareCount>();
		g.Run(() => gsc.SendMessage("ChooseChores"));
		for (int i = 0; i < 2; i++)
		{
			// The chosen text's index in choreTexts is used to look up the matching object in
			// possibleChores and the line count in lines.
			int chore = System.Array.IndexOf(gsc.choreTexts, gsc.textObj[i].text);
			Assert.Equal(gsc.possibleChores[chore], gsc.choreObjects[i]);
			// The strike-through holds 22 characters per line of chore text, so a chore that wraps
			// onto 2 lines gets 44.
			Assert.Equal(22 * gsc.lines[chore], gsc.strikeThrough[i].text.Length);
			Assert.False(gsc.strikeThrough[i].gameObject.activeSelf);
		}
		g.Run(() => gsc.SendMessage("ToggleChore", 1));
		Assert.True(gsc.strikeThrough[1].gameObject.activeSelf);
		// Striking one of the two chores is not enough for CheckChoreCompletion.
		Assert.False(gsc.CheckChoreCompletion());
		gsc.ToggleChore(0);
		Assert.True(gsc.CheckChoreCompletion());

		GameObject plate = g.Find("Plate");
		// The same spot the networked test uses: one Frame counts the plate, giving a count of 1.
		plate.transform.position = new Vector3(-10, 1, -10);
		g.Frame();
		Assert.Equal(1, dishes.curDishCount);
		plate.transform.position = Vector3.zero;
		g.Frame();
		// Back at the origin the count returns to 0, and the chore is not done.
		Assert.Equal(0, dishes.curDishCount);
		Assert.False(dishes.isDone);
	}

	/// <summary>
	/// At 20 times game speed, the clock must reach 04:00. Both instances then show menu 1 with the
	/// Dad's win camera, and the in-game elements are hidden.
	/// </summary>
	[Fact]
	public void MomIsHomeAtFourAndTheDadWins()
	{
		Match m = Scene.Started();
		foreach (Game g in m.games) g.timeScale = 20;
		// Until runs 50 frames per second it is given, so 20 allows at most 1000 frames.
		Assert.True(m.Until(() => m.games.All(g => m.Get<MenuController>(g, "InGameMenu").curMenu == 1), 20));
		Assert.All(m.games, g => Assert.Equal("04:00", m.Get<Text>(g, "Clock").text));
		Assert.All(m.games, g => Assert.True(g.Find("DadWinCam").activeSelf));
		Assert.All(m.games, g => Assert.False(g.FindAny("InGameElements").activeSelf));
	}

	/// <summary>
	/// Offline: a message, its sound, a one-second cooldown and the countdown menu are started
	/// together, then sampled at 0.5 s, 1.5 s and 3.7 s.
	/// </summary>
	[Fact]
	public void MessagesFadeAndCooldownsFill()
	{
		Game g = Scene.Offline();
		ActionText said = g.Find("CenterBig").GetComponent<ActionText>();
		Cooldown cool = g.Find("Cooldown").GetComponent<Cooldown>();
		// Starting the cooldown image at zero alpha means the check at 0.5 s proves that
		// ShowCooldown made it visible.
		cool.img.color = new Color(1, 1, 1, 0);
		g.Run(() => said.SendMessage("ActionDone", "Chore Started"));
		g.Run(() => said.SendMessage("PlaySound", 0));
		g.Run(() => cool.SendMessage("ShowCooldown", 1f));
		g.Run(() => g.FindAny("MainMenu").SendMessage("ChangeToMenu", 3));
		g.Seconds(0.5f);
		Assert.Equal(1, said.GetComponent<Text>().color.a);
		Assert.Equal(1, said.GetComponent<AudioSource>().plays);
		// A 1-second cooldown sampled after 0.5 s gives a fill of about 0.5; the range 0.4 to 0.6
		// allows for the frame step.
		Assert.InRange(cool.img.fillAmount, 0.4f, 0.6f);
		Assert.True(cool.img.color.a >= 0.99f);
		Assert.Equal("2", g.Find("Countdown").GetComponent<Text>().text);
		g.Seconds(1);
		// At 1.5 s the Fps text reads 50, the instance's frames per game second.
		Assert.Equal("50", g.Find("Fps").GetComponent<Text>().text);
		g.Seconds(2.2f);
		// After 3.7 s in all, the message has faded out but keeps its text.
		Assert.True(said.GetComponent<Text>().color.a <= 0);
		Assert.Equal("Chore Started", said.GetComponent<Text>().text);
		Assert.True(cool.img.fillAmount >= 1 && cool.img.color.a <= 0);
	}
}
