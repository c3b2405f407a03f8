// Stand-in for the Unity engine: the scene and the frame loop, which the host drives. Awake when an
// object enters the scene, Start before its first Update, Update, the triggers, the deferred
// destroys and a pending scene load. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		public static int frame;
		public static Func<string, bool> build;	// the host builds the named scene; false when it has none
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static string next;
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Every object not kept by DontDestroyOnLoad goes, then the host builds the scene.
		public static void Load(string name)
		{
			foreach (GameObject g in objects.ToArray()) if (!Root(g).kept) Kill(g);
			objects.RemoveAll(o => o.destroyed);
			touching.Clear();
			Console.WriteLine("scene: " + name + (build(name) ? "" : " (not here)"));
			foreach (GameObject g in objects.ToArray()) Awake(g);
		}
		// An empty scene with nothing kept, for a new game.
		public static void Clear()
		{
			foreach (GameObject g in objects.ToArray()) Kill(g);
			objects.Clear();
			doomed.Clear();
			touching.Clear();
			next = null;
		}

		public static void Frame()
		{
			GameObject[] now = objects.ToArray();
			foreach (GameObject g in now)
			{
				foreach (MonoBehaviour b in Live(g)) if (!b.started) { b.started = true; Call(b, "Start"); }
			}
			foreach (GameObject g in now)
			{
				foreach (MonoBehaviour b in Live(g)) if (b.started) Call(b, "Update");
			}
			List<Collider2D> cols = Colliders();
			HashSet<(Collider2D, Collider2D)> meet = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Count; i++)
			{
				for (int j = i + 1; j < cols.Count; j++)
				{
					if (!cols[i].Meets(cols[j])) continue;
					meet.Add((cols[i], cols[j]));
					if (!touching.Contains((cols[i], cols[j]))) continue;	// Enter first, then Stay
					foreach (MonoBehaviour b in Live(cols[i].gameObject)) Call(b, "OnTriggerStay2D", cols[j]);
					foreach (MonoBehaviour b in Live(cols[j].gameObject)) Call(b, "OnTriggerStay2D", cols[i]);
				}
			}
			touching = meet;
			foreach (GameObject g in doomed.ToArray()) Kill(g);
			doomed.Clear();
			objects.RemoveAll(o => o.destroyed);
			Input.down.Clear();
			Input.mouseDown = false;
			frame++;
			if (next != null)
			{
				string n = next;
				next = null;
				Load(n);
			}
		}

		internal static List<Collider2D> Colliders()
		{
			List<Collider2D> cols = new List<Collider2D>();
			foreach (GameObject g in objects)
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				Collider2D c = g.GetComponent<Collider2D>();
				if (c != null) cols.Add(c);
			}
			return cols;
		}
		internal static void Awake(GameObject g)
		{
			foreach (Component c in g.comps.ToArray())
			{
				if (c is MonoBehaviour b && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
			}
			foreach (Transform k in g.transform) Awake(k.gameObject);
		}
		// A prefab: out of the scene, with its children.
		internal static void Leave(GameObject g)
		{
			objects.Remove(g);
			foreach (Transform k in g.transform) Leave(k.gameObject);
		}

		static GameObject Root(GameObject g) { return g.transform.parent == null ? g : Root(g.transform.parent.gameObject); }
		static IEnumerable<MonoBehaviour> Live(GameObject g)
		{
			if (g.destroyed || !g.activeInHierarchy) yield break;
			foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour b) yield return b;
		}
		static void Kill(GameObject g)
		{
			if (g.destroyed) return;
			g.destroyed = true;
			foreach (Component c in g.comps) c.destroyed = true;
			foreach (Transform k in g.transform) Kill(k.gameObject);
			g.transform.Adopt(null);
		}
		static void Call(MonoBehaviour b, string name, params object[] args)
		{
			Type t = b.GetType();
			if (!methods.TryGetValue((t, name), out MethodInfo m))
			{
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[(t, name)] = m;
			}
			if (m == null) return;
			try { m.Invoke(b, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
	}
}
