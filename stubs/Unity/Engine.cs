// Stand-in for UnityEngine's static services: Time, Input, PlayerPrefs, Application, Debug, Resources,
// LayerMask and the yield instructions. Each reads or keeps the state of the current game instance.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return Game.Current.deltaTime * Game.Current.timeScale; } }
		public static float time { get { return Game.Current.time; } }
		public static float timeScale { get { return Game.Current.timeScale; } set { Game.Current.timeScale = value; } }
	}

	public enum KeyCode { Escape, Tab, LeftShift, LeftControl }

	// Fed by the host: Game.Press, Game.Hold and Game.SetAxis.
	public static class Input
	{
		/// <summary>
		/// Any name is accepted after lower-casing and removing spaces, and an unknown one simply
		/// reads as up; Unity throws an ArgumentException for a key name it does not know.
		/// </summary>
		public static bool GetKey(string name) { return Game.Current.held.Contains(Game.Key(name)); }
		public static bool GetKey(KeyCode key) { return GetKey(key.ToString()); }
		public static bool GetKeyDown(string name) { return Game.Current.down.Contains(Game.Key(name)); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString()); }
		public static bool GetMouseButton(int button) { return GetKey("mouse" + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown("mouse" + button); }

		public static float GetAxis(string axisName)
		{
			float v;
			// An axis never set reads 0 here; Unity throws for an axis not set up in its input
			// settings.
			return Game.Current.axes.TryGetValue(axisName, out v) ? v : 0;
		}
	}

	// Kept per game instance, in memory.
	public static class PlayerPrefs
	{
		static object Get(string key) { object v; Game.Current.prefs.TryGetValue(key, out v); return v; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v = Get(key); return v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { Game.Current.prefs[key] = value; }
		public static float GetFloat(string key, float defaultValue) { object v = Get(key); return v is float ? (float)v : defaultValue; }
		public static void SetFloat(string key, float value) { Game.Current.prefs[key] = value; }
	}

	public static class Application
	{
		// At the end of the frame: everything not kept by DontDestroyOnLoad goes, the host builds the level.
		public static void LoadLevel(int index) { Game.Current.RequestLevel(index); }
		public static void Quit() { Game.Current.Quit = true; }
		public static void CaptureScreenshot(string filename) { Game.Current.Screenshots.Add(filename); }
	}

	public static class Debug
	{
		public static void Log(object message) { Game.Current.Log.Add(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Game.Current.Log.Add("Error: " + message); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Game.Current.Prefab(path); }
	}

	public static class LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(builtIn, layerName); }
	}

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
