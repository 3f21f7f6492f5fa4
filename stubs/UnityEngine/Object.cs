// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour), run by Engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal readonly int id = ++lastId;
		internal bool destroyed, doomed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// As in Unity, a destroyed object compares equal to null and is false.
		static bool Gone(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Gone(a) ? Gone(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Gone(o); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return id; }

		/// <summary>
		/// Only a GameObject can be passed here; a component throws InvalidCastException, while
		/// Unity would clone the component's GameObject.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original, null); }
		/// <summary>
		/// The rotation is ignored, unlike Unity.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone((GameObject)original, position); }
		public static void Destroy(Object obj)
		{
			if (!obj) return;
			obj.doomed = true;
			Engine.doomed.Add(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			// This marks the root of a child object, whereas Unity warns and only keeps root
			// objects.
			Transform t = obj is GameObject ? ((GameObject)obj).transform : ((Component)obj).transform;
			while (t.parent != null) t = t.parent;
			t.gameObject.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject g in Engine.live)
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keep;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.live.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (value) Engine.Wake(this, true); else Engine.StopCoroutines(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			Engine.Wake(this, false);
			return c;
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
			if (c is Collider2D) Engine.colliders.Add((Collider2D)c);
		}

		/// <summary>
		/// An undefined tag is just compared here, where Unity reports an error.
		/// </summary>
		public bool CompareTag(string value) { return tag == value; }

		public static GameObject Find(string name)
		{
			// Only the name is matched, so the path forms Unity accepts, such as "a/b", find
			// nothing.
			foreach (GameObject g in Engine.live) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		// Reading through a destroyed component throws, as Unity does.
		GameObject Owner
		{
			get
			{
				if (destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
				return owner;
			}
		}

		public GameObject gameObject { get { return Owner; } }
		public Transform transform { get { return Owner.transform; } }
		public override string name { get { return Owner.name; } set { Owner.name = value; } }
		public string tag { get { return Owner.tag; } set { Owner.tag = value; } }
		public T GetComponent<T>() { return Owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return Owner.GetComponent(type); }
		public bool CompareTag(string value) { return Owner.CompareTag(value); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public sealed class Coroutine { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(string methodName)
		{
			System.Reflection.MethodInfo method = Engine.Method(GetType(), methodName, 0);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
				return null;
			}
			return Engine.Run(this, methodName, (IEnumerator)method.Invoke(this, null));
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Run(this, null, routine); }
		public void StopCoroutine(string methodName) { Engine.Stop(this, methodName); }
		public static void print(object message) { Debug.Log(message); }
	}
}
