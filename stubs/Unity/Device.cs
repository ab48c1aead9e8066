// Stand-in for Unity's renderer-, audio- and device-bound members. Nothing is drawn or played: each keeps
// what is set on it (per game instance for the static ones) so that a run can read it back.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	static class DeviceState
	{
		public static T Get<T>(string key, T fallback)
		{
			object v;
			return Game.Current.device.TryGetValue(key, out v) ? (T)v : fallback;
		}

		public static void Set(string key, object value) { Game.Current.device[key] = value; }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static Resolution[] resolutions
		{
			// Always these three sizes; Unity lists the modes the monitor supports.
			get { return new[] { new Resolution { width = 800, height = 600 }, new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } }; }
		}
		public static bool fullScreen { get { return DeviceState.Get("fullScreen", false); } set { DeviceState.Set("fullScreen", value); } }
		public static int width { get { return DeviceState.Get("width", 1280); } }
		public static int height { get { return DeviceState.Get("height", 720); } }

		/// <summary>
		/// The new size is read back at once through width and height; Unity applies a resolution
		/// change only when the current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			DeviceState.Set("width", width);
			DeviceState.Set("height", height);
			Screen.fullScreen = fullscreen;
		}
	}

	public static class QualitySettings
	{
		public static int antiAliasing { get { return DeviceState.Get("antiAliasing", 0); } set { DeviceState.Set("antiAliasing", value); } }
		public static int vSyncCount { get { return DeviceState.Get("vSyncCount", 1); } set { DeviceState.Set("vSyncCount", value); } }
	}

	public static class RenderSettings
	{
		public static bool fog { get { return DeviceState.Get("fog", false); } set { DeviceState.Set("fog", value); } }
		public static float ambientIntensity { get { return DeviceState.Get("ambientIntensity", 1f); } set { DeviceState.Set("ambientIntensity", value); } }
	}

	public enum CursorLockMode { None, Locked }

	public static class Cursor
	{
		public static bool visible { get { return DeviceState.Get("cursorVisible", true); } set { DeviceState.Set("cursorVisible", value); } }
		public static CursorLockMode lockState { get { return DeviceState.Get("lockState", CursorLockMode.None); } set { DeviceState.Set("lockState", value); } }
	}

	public static class DynamicGI
	{
		public static void SetEmissive(Renderer renderer, Color color) { renderer.emissive = color; }
	}

	public class Texture : Object { }
	public class Sprite : Object { }

	public class MovieTexture : Texture
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Material(string name) { this.name = name; }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; colors = new Dictionary<string, Color>(source.colors); }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; colors.TryGetValue(propertyName, out c); return c; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Color emissive;
		Material[] mats = { new Material("Default-Material") };
		[System.NonSerialized] bool instanced;

		// The first access makes the renderer's own copy, as Unity does.
		public Material material
		{
			get
			{
				if (!instanced) { mats[0] = new Material(mats[0]); instanced = true; }
				return mats[0];
			}
			set { mats[0] = value; instanced = true; }
		}

		/// <summary>
		/// Returns the shared materials in a new array; Unity's materials getter instantiates a
		/// copy of each, as material does.
		/// </summary>
		public Material[] materials { get { return mats.ToArray(); } set { mats = value.ToArray(); } }
	}

	public class SkinnedMeshRenderer : Renderer { }

	// Camera.main: the first enabled camera tagged "MainCamera" of the current instance.
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				return Game.Current.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
					.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, isPlaying;
		public float volume = 1, spatialBlend, pitch = 1, time;
		public int plays;
		/// <summary>
		/// Nothing ends playback here, so isPlaying stays true until code clears it; in Unity it
		/// turns false when the clip finishes.
		/// </summary>
		public void Play() { isPlaying = true; plays++; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { plays++; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get { return DeviceState.Get("volume", 1f); } set { DeviceState.Set("volume", value); } }
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool b; bools.TryGetValue(name, out b); return b; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}
}
