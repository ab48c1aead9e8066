using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

// Job 9: the Baby's dangers and health.
public class DangerTests
{
	static void Look(Match m, Game g, string who, Vector3 at) { m.Face(g, who, at); m.Frames(2); }

	static string Grab(Match m, Game g, string who, string item)
	{
		string name = g.Run(() => GameObject.FindGameObjectsWithTag(item == "Baby Food" ? "Food" : "Grab").First(o => o.name.StartsWith(item) && o.name.Length == item.Length + 5).name);
		Look(m, g, who, g.Find(name).transform.position);
		m.Press(g, "e");
		m.Frames(3);
		return name;
	}

	static void UseOn(Match m, Game g, string who, string target, string expected)
	{
		Look(m, g, who, g.Find(target).transform.position);
		Assert.Equal(expected, m.Get<Text>(g, "SightText").text);
		m.Press(g, "e");
		m.Frames(3);
	}

	[Fact]
	public void TheBabyFallsSickIsHealedHurtsTheDadAndDies()
	{
		Match m = Scene.Started();
		Game dad = m.DadGame, baby = m.BabyGame;
		BabyStats[] stats = m.games.Select(g => g.Find("Baby").GetComponent<BabyStats>()).ToArray();
		MakeSick[] mold = m.Both(() => Scene.Fixture<MakeSick>("Moldy Food", "Eat", 941, new Vector3(-8, 1, 2)));
		foreach (MakeSick s in mold) { s.sicknessFactor = 10; s.empty = true; }
		m.Frames(260);
		Look(m, baby, "Baby", mold[0].transform.position);
		Assert.Equal("Eat Moldy Food", m.Get<Text>(baby, "SightText").text);
		m.Press(baby, "e");
		m.Frames(100);
		Assert.All(stats, s => Assert.True(s.sick && s.sickness > 5));
		Assert.All(mold, s => Assert.Equal("Empty", s.tag));

		string pills = Grab(m, dad, "Dad", "Pills");
		UseOn(m, dad, "Dad", "Baby", "Use Pills on Baby");
		m.Frames(2);
		Assert.All(stats, s => Assert.False(s.sick));
		Assert.All(m.games, g => Assert.Null(g.Find(pills)));

		dad.Run(() => PhotonNetwork.Instantiate("Baby Food", new Vector3(-4, 1, 2), Quaternion.identity, 0));
		m.Frames(2);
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
		Assert.False(fps.enabled);
		Assert.All(m.games, g => Assert.Equal(1, g.Find("Dad").GetComponent<AudioSource>().plays));
		m.Frames(100);
		Assert.True(fps.enabled);
		Assert.False(baby.Find("Dad").GetComponent<FirstPersonController>().enabled);

		Grab(m, baby, "Baby", "Fork");
		UseOn(m, baby, "Baby", "Power Outlet", "Use Fork on Power Outlet");
		Assert.True(m.Until(() => m.games.All(g => m.Get<MenuController>(g, "InGameMenu").curMenu == 2), 5));
		Assert.All(m.games, g => Assert.True(g.Find("BabyWinCam").activeSelf));
		Assert.All(stats, s => Assert.True(s.heat > 100));
	}
}
