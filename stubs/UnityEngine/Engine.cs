// Stand-in for the Unity player loop: the host side (scenes, resources, frames, keys, output) and the life cycle it runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		const float FrameTime = 1f / 60f;

		// Everything the screen and the speaker show goes here.
		public static TextWriter Out = Console.Out;
		public static string SceneName { get; private set; }
		static int frame;
		public static IEnumerable<GameObject> Objects { get { return live; } }

		internal static readonly List<GameObject> live = new List<GameObject>();
		internal static readonly List<Collider2D> colliders = new List<Collider2D>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, int> prefs = new Dictionary<string, int>();
		internal static readonly Dictionary<string, Func<Object>> resources = new Dictionary<string, Func<Object>>();
		internal static bool building;
		internal static string pendingScene;
		internal static double clock;

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
		static readonly Dictionary<string, int> reported = new Dictionary<string, int>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public double resumeAt;
			public int lastFrame;
			public bool done;
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterResource(string path, Func<Object> make) { resources[path] = make; }
		public static void Hold(KeyCode key) { held.Add(key); }
		public static void Release(KeyCode key) { held.Remove(key); }

		/// <summary>Destroys every object and forgets time, keys, stored prefs and pending work; registrations stay.</summary>
		public static void Reset()
		{
			foreach (GameObject g in live.ToList()) Kill(g);
			routines.Clear();
			doomed.Clear();
			held.Clear();
			heldBefore.Clear();
			pressed.Clear();
			prefs.Clear();
			reported.Clear();
			Physics2D.touching.Clear();
			pendingScene = SceneName = null;
			clock = 0;
			frame = 0;
			Time.timeScale = 1f;
		}

		/// <summary>Runs frames: Start, Update, coroutines, physics, deferred Destroy, then a pending scene load.</summary>
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
			{
				frame++;
				Time.deltaTime = FrameTime * Time.timeScale;
				clock += Time.deltaTime;
				pressed.Clear();
				foreach (KeyCode k in held) if (!heldBefore.Contains(k)) pressed.Add(k);
				heldBefore.Clear();
				heldBefore.UnionWith(held);

				for (bool again = true; again; )
				{
					again = false;
					foreach (MonoBehaviour b in Behaviours())
						if (!b.started && b.awoken && Alive(b)) { b.started = again = true; Send(b, "Start"); }
				}
				foreach (MonoBehaviour b in Behaviours())
					if (b.started && b.enabled && Alive(b)) Send(b, "Update");
				foreach (Routine r in routines.ToList())
					if (!r.done && Alive(r.owner) && r.lastFrame != frame && clock >= r.resumeAt - 1e-9) Advance(r);
				routines.RemoveAll(r => r.done || r.owner.destroyed);
				// Physics runs here after Update and coroutines. Unity runs its physics step in
				// the fixed update, before Update.
				Physics2D.Step();
				Reap();
				if (pendingScene != null) { Load(); Reap(); }
			}
		}

		/// <summary>Calls what a button or the host calls into the scripts; a throw is written out, as Unity logs it.</summary>
		public static void Call(Action action)
		{
			try { action(); }
			catch (Exception e) { Report(e, action.Method.Name); }
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in live) foreach (Component c in g.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		static bool Alive(MonoBehaviour b) { return !b.destroyed && !b.doomed && !b.owner.doomed && b.owner.activeInHierarchy; }

		internal static MethodInfo Method(Type type, string name, int parameters)
		{
			string key = type.FullName + "." + name + "/" + parameters;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
			return methods[key] = found;
		}

		/// <summary>Sends a message (Awake, Start, Update, OnTriggerEnter2D...) to a behaviour that has it, on any access level.</summary>
		internal static void Send(MonoBehaviour target, string message, params object[] args)
		{
			MethodInfo m = Method(target.GetType(), message, args.Length);
			if (m == null) return;
			try { m.Invoke(target, args); }
			catch (Exception e) { Report(e, target.GetType().Name + "." + message); }
		}

		// An error repeating frame after frame is written once.
		static void Report(Exception e, string where)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string key = e.GetType().Name + ": " + e.Message + " (in " + where + ")";
			int last;
			if (!reported.TryGetValue(key, out last) || last < frame - 1) Out.WriteLine("error: " + key);
			reported[key] = frame;
		}

		internal static void Wake(GameObject g, bool children)
		{
			// While a scene is being built, Awake is held back until the whole scene exists. Unity
			// calls Awake as soon as a component is added to an active object.
			if (building || !g.activeInHierarchy) return;
			foreach (Component c in g.components.ToList())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.awoken) { b.awoken = true; Send(b, "Awake"); }
			}
			if (children) foreach (Transform t in g.transform.children.ToList()) Wake(t.gameObject, true);
		}

		internal static Coroutine Run(MonoBehaviour owner, string name, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, name = name, body = body };
			routines.Add(r);
			Advance(r);
			return new Coroutine();
		}

		static void Advance(Routine r)
		{
			r.lastFrame = frame;
			bool more;
			try { more = r.body.MoveNext(); }
			catch (Exception e) { Report(e, r.owner.GetType().Name + "." + (r.name ?? "coroutine")); more = false; }
			if (!more) { r.done = true; return; }
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			// Any yielded value other than WaitForSeconds, including a Coroutine, resumes on the
			// next frame. Unity waits for a yielded Coroutine to finish first.
			r.resumeAt = clock + (wait == null ? 0 : wait.seconds);
		}

		internal static void Stop(MonoBehaviour owner, string name)
		{
			foreach (Routine r in routines) if (r.owner == owner && r.name == name) r.done = true;
		}

		internal static void StopCoroutines(GameObject g)
		{
			foreach (Routine r in routines)
				if (!r.owner.destroyed && Within(r.owner.owner.transform, g.transform)) r.done = true;
		}

		internal static bool Within(Transform t, Transform root)
		{
			for (; t != null; t = t.parentTransform) if (t == root) return true;
			return false;
		}

		/// <summary>A deep copy: same components with their public fields, references inside the copy pointing at the copy.</summary>
		internal static GameObject Clone(GameObject original, Vector3? position)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
						{
							// Only public fields are copied, and values that are not Objects are
							// assigned as they are, so list and array fields are shared with the
							// original. Unity's Instantiate builds new lists and arrays and also
							// copies private [SerializeField] fields.
							object value = f.GetValue(pair.Key);
							Object mapped;
							if (value is Object && map.TryGetValue((Object)value, out mapped)) value = mapped;
							f.SetValue(pair.Value, value);
						}
			if (position.HasValue) copy.transform.position = position.Value;
			Wake(copy, true);
			return copy;
		}

		static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
			Transform from = original.transform, to = g.transform;
			to.local = from.local;
			to.scale = from.scale;
			to.angle = from.angle;
			map[original] = g;
			map[from] = to;
			foreach (Component c in original.components)
				if (!(c is Transform))
				{
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					g.Attach(n);
					map[c] = n;
				}
			foreach (Transform child in from.children)
			{
				Transform t = Copy(child.gameObject, map).transform;
				t.parentTransform = to;
				to.children.Add(t);
			}
			return g;
		}

		static void Reap()
		{
			List<Object> list = doomed.ToList();
			doomed.Clear();
			Physics2D.Leave(list);
			foreach (Object o in list) Kill(o);
		}

		static void Kill(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (g == null)
			{
				Component c = (Component)o;
				c.destroyed = true;
				c.owner.components.Remove(c);
				colliders.Remove(c as Collider2D);
				return;
			}
			foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
			foreach (Component c in g.components) { c.destroyed = true; colliders.Remove(c as Collider2D); }
			if (g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform);
			g.destroyed = true;
			live.Remove(g);
		}

		// Application.LoadLevel's work, at the end of the frame: the old scene goes, the builder makes the new one.
		static void Load()
		{
			string name = pendingScene;
			pendingScene = null;
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Out.WriteLine("error: no scene named '" + name + "' is registered");
				return;
			}
			foreach (GameObject g in live.ToList())
			{
				Transform root = g.transform;
				while (root.parentTransform != null) root = root.parentTransform;
				if (!root.owner.keep) Kill(g);
			}
			routines.RemoveAll(r => r.owner.destroyed);
			SceneName = name;
			building = true;
			try { build(); }
			catch (Exception e) { Report(e, "scene " + name); }
			finally { building = false; }
			foreach (GameObject g in live.ToList()) Wake(g, false);
		}
	}
}
