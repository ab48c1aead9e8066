// Host part of the Unity stand-in (not Unity's API): one game instance with its objects, time, input,
// PlayerPrefs, prefabs and level builder. Frame() runs one frame the way the engine does: network
// messages, Start, FixedUpdate and physics, Update, coroutines, LateUpdate, then destroys and level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Game
	{
		// The instance that the static API (Time, Input, GameObject.Find, PhotonNetwork...) reads.
		public static Game Current = new Game("default");

		public readonly string Name;
		public readonly List<string> Log = new List<string>();
		public readonly List<string> Screenshots = new List<string>();
		public bool Quit;
		public Action<int> BuildLevel;
		public int LoadedLevel { get; private set; }
		public float time, deltaTime = 0.02f, timeScale = 1;
		public int frameCount;

		internal readonly List<GameObject> objects = new List<GameObject>();
		internal readonly List<Object> destroyQueue = new List<Object>();
		internal readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		internal readonly Dictionary<string, object> device = new Dictionary<string, object>();
		internal readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
		internal readonly List<Action> inbox = new List<Action>();
		internal event Action FrameEnd;
		internal object photon;
		internal int thrown; // exceptions caught so far
		readonly HashSet<string> holds = new HashSet<string>();
		readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		readonly List<Routine> routines = new List<Routine>();
		int? levelToLoad;

		public Game(string name) { Name = name; }

		public void Run(Action action)
		{
			Game prev = Current;
			Current = this;
			try { action(); }
			finally { Current = prev; }
		}

		public GameObject Find(string name)
		{
			GameObject found = null;
			Run(() => found = GameObject.Find(name));
			return found;
		}

		// Active or not: the host's look-up of its own scene objects.
		public GameObject FindAny(string name)
		{
			return objects.FirstOrDefault(o => o.name == name);
		}

		// Pressed for the coming frame only; Hold keeps a key (or "mouse0", "mouse1") down until released.
		public void Press(string key) { down.Add(Key(key)); held.Add(Key(key)); }

		public void Hold(string key, bool on)
		{
			if (on) { holds.Add(Key(key)); held.Add(Key(key)); }
			else { holds.Remove(Key(key)); held.Remove(Key(key)); }
		}

		public void SetAxis(string axis, float value) { axes[axis] = value; }

		internal static string Key(string k) { return k.ToLower().Replace(" ", ""); }

		// A prefab for Resources.Load, outside the scene.
		public void AddPrefab(GameObject prefab)
		{
			foreach (GameObject o in Tree(prefab)) { objects.Remove(o); o.inScene = false; }
			prefabs[prefab.name] = prefab;
		}

		public GameObject Prefab(string name)
		{
			GameObject p;
			prefabs.TryGetValue(name, out p);
			return p;
		}

		public void LoadLevel(int level) { Run(() => Load(level)); }

		internal void RequestLevel(int level) { levelToLoad = level; }

		public void Frame()
		{
			Run(() =>
			{
				frameCount++;
				time += deltaTime * timeScale;
				List<Action> messages = inbox.ToList();
				inbox.Clear();
				foreach (Action m in messages) Safe(m);
				// FixedUpdate and the physics step run exactly once per Frame, with the same
				// deltaTime; Unity runs them zero or more times per frame to keep a fixed
				// timestep.
				Message("FixedUpdate");
				Physics.Step(this);
				Resume(true);
				Message("Update");
				Resume(false);
				Message("LateUpdate");
				foreach (GameObject cam in objects.Where(o => o.activeInHierarchy && o.GetComponent<Camera>() != null && o.GetComponent<Camera>().enabled).ToList())
					foreach (string render in new[] { "OnPreRender", "OnPostRender" })
						foreach (MonoBehaviour b in cam.components.OfType<MonoBehaviour>().Where(Live).ToList()) Call(b, render, null, true);
				if (FrameEnd != null) FrameEnd();
				// Queued destroys happen after LateUpdate and the render callbacks; Unity
				// completes them before rendering.
				foreach (Object o in destroyQueue.ToList()) Remove(o);
				destroyQueue.Clear();
				if (levelToLoad.HasValue)
				{
					int level = levelToLoad.Value;
					levelToLoad = null;
					Load(level);
				}
				down.Clear();
				held = new HashSet<string>(holds);
			});
		}

		void Load(int level)
		{
			foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) Remove(o);
			LoadedLevel = level;
			if (BuildLevel != null) BuildLevel(level);
			foreach (MonoBehaviour b in Behaviours()) Call(b, "OnLevelWasLoaded", level, true);
		}

		void Remove(Object o)
		{
			if (o is GameObject)
			{
				GameObject g = (GameObject)o;
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				// Objects removed here get no OnDisable or OnDestroy call, which Unity sends to
				// the destroyed behaviours.
				foreach (GameObject t in Tree(g)) { t.destroyed = true; objects.Remove(t); foreach (Component c in t.components) c.destroyed = true; }
			}
			else
			{
				o.destroyed = true;
				((Component)o).gameObject.components.Remove((Component)o);
			}
		}

		internal static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (Transform c in g.transform.children.ToList())
				foreach (GameObject o in Tree(c.gameObject)) yield return o;
		}

		static bool Live(Behaviour b) { return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy; }

		// Enabled behaviours of active objects, as the engine messages them (Start first, once).
		internal List<MonoBehaviour> Behaviours()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(Live).ToList();
		}

		void Message(string method)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				// Start is called just before the same behaviour's first message, so one
				// behaviour's Update can run before another's Start in the same frame; Unity runs
				// every pending Start before that frame's Update calls.
				if (Live(b) && !b.started) { b.started = true; Call(b, "Start", null, true); }
				if (Live(b)) Call(b, method, null, true);
			}
		}

		// A network callback: every behaviour of the instance's active objects, as SendMessage does.
		internal void SendToAll(string method, object value)
		{
			foreach (MonoBehaviour b in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
				if (!b.destroyed) Call(b, method, value, false);
		}

		internal bool Send(GameObject g, string method, object value, bool rpcOnly)
		{
			bool found = false;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				if (!b.destroyed) found |= Call(b, method, value, rpcOnly);
			return found;
		}

		internal void Invoke(MonoBehaviour b, string method) { Call(b, method, null, true); }

		static readonly Dictionary<Tuple<Type, string>, MethodInfo[]> methodCache = new Dictionary<Tuple<Type, string>, MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			Tuple<Type, string> key = Tuple.Create(type, name);
			MethodInfo[] found;
			if (!methodCache.TryGetValue(key, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && !list.Any(l => l.GetBaseDefinition() == m.GetBaseDefinition())));
				methodCache[key] = found = list.ToArray();
			}
			return found;
		}

		// Calls every method of that name on the behaviour (with the value when it takes one parameter,
		// as a coroutine when it returns IEnumerator); args, when given, are an RPC's parameters.
		internal bool Call(MonoBehaviour b, string method, object value, bool engine, object[] args = null, bool rpcOnly = false)
		{
			bool found = false;
			foreach (MethodInfo m in Methods(b.GetType(), method))
			{
				if (rpcOnly && m.GetCustomAttributes(typeof(PunRPC), true).Length == 0) continue;
				ParameterInfo[] ps = m.GetParameters();
				object[] pass;
				if (args != null) pass = ps.Select((p, i) => i < args.Length ? Arg(args[i], p.ParameterType) : null).ToArray();
				else if (ps.Length == 0) pass = new object[0];
				else if (ps.Length == 1) pass = new[] { Arg(value, ps[0].ParameterType) };
				else continue;
				found = true;
				object result = null;
				try { result = m.Invoke(b, pass); }
				catch (TargetInvocationException e) { Exception(e.InnerException, b); }
				catch (ArgumentException e) { Exception(e, b); }
				if (result is IEnumerator) StartCoroutine(b, (IEnumerator)result);
			}
			return found;
		}

		static object Arg(object v, Type t)
		{
			if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t.IsInstanceOfType(v)) return v;
			if (v is IConvertible && typeof(IConvertible).IsAssignableFrom(t)) return Convert.ChangeType(v, t);
			return v;
		}

		void Exception(Exception e, Object where)
		{
			thrown++;
			Log.Add("Exception: " + e.GetType().Name + ": " + e.Message + " (" + (where ? where.name : "") + ")\n" + e.StackTrace);
		}

		internal void Safe(Action a)
		{
			try { a(); }
			catch (Exception e) { Exception(e, null); }
		}

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wakeTime;
			public int wakeFrame;
			public bool fixedStep;
		}

		internal Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			if (Advance(r)) routines.Add(r);
			return new Coroutine();
		}

		bool Advance(Routine r)
		{
			Game prev = Current;
			Current = this;
			try
			{
				if (!r.body.MoveNext()) return false;
			}
			catch (Exception e) { Exception(e, r.owner); return false; }
			finally { Current = prev; }
			object y = r.body.Current;
			r.fixedStep = y is WaitForFixedUpdate;
			r.wakeTime = y is WaitForSeconds ? time + ((WaitForSeconds)y).seconds : 0;
			r.wakeFrame = frameCount + 1;
			return true;
		}

		void Resume(bool fixedStep)
		{
			foreach (Routine r in routines.ToList())
			{
				// Only destruction ends a coroutine here; Unity also stops an object's coroutines
				// when it is deactivated, whereas this loop keeps resuming them.
				if (r.owner.destroyed || r.owner.gameObject.destroyed) { routines.Remove(r); continue; }
				if (r.fixedStep != fixedStep || frameCount < r.wakeFrame || time + 1e-4f < r.wakeTime) continue;
				if (!Advance(r)) routines.Remove(r);
			}
		}

		// Unity never leaves a serialized string or array null.
		internal static void FillSerialized(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.FieldType == typeof(string) && f.GetValue(c) == null) f.SetValue(c, "");
				if (f.FieldType.IsArray && f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
			}
		}

		// Instantiate: copies the hierarchy, names the copy "X(Clone)" and points references to objects
		// inside the copied hierarchy at the copies.
		internal GameObject Copy(GameObject source, Vector3? position, Quaternion? rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
			root.name = source.name + "(Clone)";
			foreach (Object o in map.Values.ToList())
				if (o is MonoBehaviour) Invoke((MonoBehaviour)o, "Awake");
			return root;
		}

		GameObject CopyTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = s.transform is RectTransform ? new GameObject(s.name, typeof(RectTransform)) : new GameObject(s.name);
			g.tag = s.tag;
			g.layer = s.layer;
			g.SetActive(s.activeSelf);
			map[s] = g;
			map[s.transform] = g.transform;
			g.transform.SetParent(parent, false);
			g.transform.localPosition = s.transform.localPosition;
			g.transform.localRotation = s.transform.localRotation;
			if (s.transform is RectTransform) ((RectTransform)g.transform).sizeDelta = ((RectTransform)s.transform).sizeDelta;
			foreach (Component c in s.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in s.transform.children) CopyTree(child.gameObject, g.transform, map);
			return g;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			Assembly stubs = typeof(Object).Assembly;
			if (from is MonoBehaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (t.Assembly == stubs || f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object mapped;
			if (v is Object && map.TryGetValue((Object)v, out mapped)) return mapped;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			// A dictionary field is copied into a new dictionary of the same type; Unity does not
			// serialize dictionaries, so Instantiate does not carry their entries over.
			if (v is IDictionary) return Activator.CreateInstance(v.GetType(), v);
			if (v is IList && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in (IList)v) l.Add(Remap(x, map));
				return l;
			}
			return v;
		}
	}

	public sealed class SerializeField : Attribute { }
}
