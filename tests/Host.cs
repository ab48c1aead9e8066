using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The host's part for tests: a fresh game instance made current, objects built on it, frames run.
static class Host
{
	public static Game NewGame(string name = "test")
	{
		PhotonServer.Reset();
		UnityEngine.Random.InitState(1);
		Game g = new Game(name);
		Game.Current = g;
		return g;
	}

	public static T Add<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	public static T With<T>(this Component c) where T : Component
	{
		return c.gameObject.AddComponent<T>();
	}

	public static void Frames(this Game g, int n)
	{
		for (int i = 0; i < n; i++) g.Frame();
	}

	public static void Seconds(this Game g, float s)
	{
		g.Frames((int)System.Math.Ceiling(s / g.deltaTime) + 1);
	}
}
