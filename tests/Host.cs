using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The host's part for tests: a fresh game instance made current, objects built on it, frames run.
static class Host
{
	/// <summary>
	/// Every test starts alike: the shared server is reset and Random is seeded with 1.
	/// </summary>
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
		// Seconds become ceil(s / deltaTime) + 1 frames, so at least s of game time passes. For
		// example, 1.2 s at a deltaTime of 0.02 gives 61 frames.
		g.Frames((int)System.Math.Ceiling(s / g.deltaTime) + 1);
	}
}

static class Scene
{
	/// <summary>
	/// Wraps a value-returning function in Game.Run's action form by capturing the result.
	/// </summary>
	public static T Run<T>(this Game g, System.Func<T> f)
	{
		T r = default(T);
		g.Run(() => r = f());
		return r;
	}

	// The same object added to both instances, as a scene would hold it.
	public static T[] Both<T>(this Match m, System.Func<T> build)
	{
		return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(m.games, g => g.Run(build)));
	}

	// A house fixture: the script, a scene view, a body, a hinge and a box, on the interactable layer.
	public static T Fixture<T>(string name, string tag, int view, Vector3 position) where T : Component
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.layer = 8;
		go.transform.position = position;
		// Kinematic, so the fixture keeps its place instead of falling.
		go.AddComponent<Rigidbody>().isKinematic = true;
		go.AddComponent<HingeJoint>();
		go.AddComponent<BoxCollider>();
		go.AddComponent<PhotonView>().viewID = view;
		return go.AddComponent<T>();
	}

	// Level 0 in one instance that is not connected: the scripts' offline branches.
	public static Game Offline()
	{
		// The shared server is reset with no connection made. One frame runs before the instance
		// is handed back.
		PhotonServer.Reset();
		Game g = House.NewInstance("offline");
		Game.Current = g;
		g.Frame();
		return g;
	}

	public static Match Started(int seed = 5)
	{
		Match m = new Match(seed) { Print = null };
		Assert.True(m.Start());
		return m;
	}
}
