// The start: two game instances in one process play a match, from the main menu to the end menu.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		Match m = new Match(7);
		Console.WriteLine("Two players open the lobby; instance 1 hosts a public game, instance 2 joins it.");
		// Start connects both instances, hosts a public room from instance 1 and joins it from
		// instance 2. It returns false if Dad and Baby are not both spawned within Until's 15
		// seconds, which is 15 * 50 = 750 frames.
		if (!m.Start())
		{
			Console.WriteLine("The match did not start.");
			return 1;
		}
		Game dad = m.DadGame, baby = m.BabyGame;
		Console.WriteLine("Instance " + dad.Name + " plays the Dad (master client), instance " + baby.Name + " the Baby.");
		m.Frames(300);

		Vector3 fork = Vector3.zero;
		// The lookup runs inside baby.Run, so it searches the Baby's instance for a Grab-tagged
		// object whose name starts with "Fork".
		baby.Run(() => fork = GameObject.FindGameObjectsWithTag("Grab").First(o => o.name.StartsWith("Fork")).transform.position);
		Console.WriteLine("The Baby crawls to the fork and presses E.");
		m.Face(baby, "Baby", fork);
		m.Frames(2);
		m.Press(baby, "e");
		m.Frames(10);
		Console.WriteLine("The Baby crawls to the power outlet and presses E.");
		m.Face(baby, "Baby", House.OutletPos);
		m.Frames(2);
		m.Press(baby, "e");
		// Index 2 of InGameMenu is BabyWins (Paused 0, DadWins 1, BabyWins 2, Disconnected 3).
		// This waits up to 10 * 50 = 500 frames for both instances to show it.
		bool over = m.Until(() => m.games.All(g => m.Get<MenuController>(g, "InGameMenu").curMenu == 2), 10);
		foreach (Game g in m.games)
			Console.WriteLine("[" + g.Name + "] the Baby's heat: " + g.Find("Baby").GetComponent<BabyStats>().heat.ToString("0"));
		Console.WriteLine(over ? "The Baby wins; both players see the end menu." : "The match did not end.");
		return over ? 0 : 1;
	}
}
