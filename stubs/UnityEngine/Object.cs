// Stand-in for the Unity engine: Object, GameObject, Component, MonoBehaviour and Transform,
// with only the members that the game and its host call. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Gone(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object x ? this == x : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied here: any other Object fails this cast, whereas
			// Unity's Instantiate also copies a component along with its object.
			GameObject g = ((GameObject)original).Clone();
			Engine.Awake(g);
			return g;
		}
		// Takes effect at the end of the frame, as in Unity.
		public static void Destroy(Object o)
		{
			// A component passed here is ignored, while Unity's Destroy removes that component
			// from its object.
			if (o is GameObject g && !Gone(g)) Engine.doomed.Add(g);
		}
		/// <summary>
		/// A component fails this cast, whereas Unity's DontDestroyOnLoad keeps that component's
		/// whole object.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { ((GameObject)o).kept = true; }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> all = new List<T>();
			foreach (GameObject g in Engine.objects)
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				foreach (Component c in g.comps) if (c is T t) all.Add(t);
			}
			return all.ToArray();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal bool kept;
		bool self = true;
		internal readonly List<Component> comps = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { self = value; }

		public T GetComponent<T>()
		{
			foreach (Component c in comps) if (c is T t) return t;
			return default(T);
		}
		/// <summary>
		/// Unity calls a MonoBehaviour's Awake inside AddComponent; this stub does not, and
		/// Engine.Awake runs it only on a scene load or an Instantiate.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() { return (T)Attach(new T()); }
		Component Attach(Component c)
		{
			c.gameObject = this;
			comps.Add(c);
			return c;
		}
		public static GameObject Find(string name)
		{
			return Engine.objects.Find(o => !o.destroyed && o.name == name && o.activeInHierarchy);
		}

		// A copy with new components (field initialisers run) holding the original's public fields,
		// arrays copied, and copies of the children.
		internal GameObject Clone()
		{
			GameObject g = new GameObject(name + "(Clone)") { tag = tag, layer = layer, self = self };
			g.transform.Copy(transform);
			foreach (Component c in comps)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					object v = f.GetValue(c);
					f.SetValue(n, v is Array a ? a.Clone() : v);
				}
				g.Attach(n);
			}
			foreach (Transform k in transform) k.gameObject.Clone().transform.Adopt(g.transform);
			return g;
		}
	}

	public class Component : Object
	{
		GameObject go;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		float rotz;
		Transform par;
		readonly List<Transform> kids = new List<Transform>();

		// Setting the parent keeps the world position.
		public Transform parent
		{
			get { return par; }
			set { Vector3 w = position; Adopt(value); position = w; }
		}
		internal void Adopt(Transform p)
		{
			if (!ReferenceEquals(par, null)) par.kids.Remove(this);
			par = p;
			if (!ReferenceEquals(p, null)) p.kids.Add(this);
		}
		internal void Copy(Transform t) { localPosition = t.localPosition; localScale = t.localScale; rotz = t.rotz; }

		float Rot { get { return rotz + (par == null ? 0f : par.Rot); } }
		public Quaternion rotation { set { rotz = value.z - (par == null ? 0f : par.Rot); } }
		// A local point through this transform's scale, z rotation and position, then its parents'.
		Vector3 Point(Vector3 v)
		{
			float a = rotz * Mathf.PI / 180f, x = v.x * localScale.x, y = v.y * localScale.y;
			Vector3 p = new Vector3(localPosition.x + x * Mathf.Cos(a) - y * Mathf.Sin(a), localPosition.y + x * Mathf.Sin(a) + y * Mathf.Cos(a), localPosition.z + v.z);
			return par == null ? p : par.Point(p);
		}
		Vector3 Unpoint(Vector3 w)
		{
			Vector3 p = par == null ? w : par.Unpoint(w);
			float a = -rotz * Mathf.PI / 180f, x = p.x - localPosition.x, y = p.y - localPosition.y;
			return new Vector3((x * Mathf.Cos(a) - y * Mathf.Sin(a)) / localScale.x, (x * Mathf.Sin(a) + y * Mathf.Cos(a)) / localScale.y, p.z - localPosition.z);
		}
		public Vector3 position
		{
			get { return par == null ? localPosition : par.Point(localPosition); }
			set { localPosition = par == null ? value : par.Unpoint(value); }
		}
		public int childCount { get { return kids.Count; } }
		public Transform GetChild(int index) { return kids[index]; }
		public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }
	}
}
