// Stand-in for the Unity engine (not Unity's code): objects, components and game objects, enough
// for this project's scripts to run on the small frame loop in PlayerLoop.cs.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool (Object o) { return (object)o != null && !o.destroyed; }

		public static bool operator == (Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return ReferenceEquals (this, other) || (other == null && destroyed); }
		public override int GetHashCode () { return base.GetHashCode (); }

		internal Object CloneObject () { return (Object)MemberwiseClone (); }

		// Clones a GameObject (or a component's GameObject) with its children and components into
		// the scene; the clones wake at once, and references inside the copy point at the copy.
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			// The clones' Awake and OnEnable run inside the Instantiate call above, before the
			// position and rotation below are set, so they still see the original's place; Unity
			// places the clone first, so its Awake already sees the given position and rotation.
			T copy = Instantiate (original);
			Transform t = copy is GameObject g ? g.transform : ((Component)(Object)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static T Instantiate<T> (T original) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<object, object> (ReferenceEqualityComparer.Instance);
			GameObject root = GameObject.CloneTree (source, null, map);
			root.name = source.name + "(Clone)";
			root.transform.position = source.transform.position;
			root.transform.rotation = source.transform.rotation;
			foreach (object c in map.Values)
				if (c is Component component && !(c is Transform))
					Remap (component, map);
			foreach (GameObject g in root.Tree ())
				foreach (Component c in g.components.ToArray ())
					PlayerLoop.Wake (c, true);
			return (T)map [original];
		}

		static void Remap (Component c, Dictionary<object, object> map)
		{
			// MemberwiseClone copied every field, private or not, and only fields holding an
			// Object or an Object array are remapped here; Unity copies only serialized fields and
			// also copies and remaps serialized lists, which here stay shared with the original
			// unless Cloned replaces them.
			for (System.Type t = c.GetType (); t != typeof (Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue (c);
					if (v is Object && map.TryGetValue (v, out object n))
						f.SetValue (c, n);
					else if (v is Object[] array) {
						var copy = (System.Array)array.Clone ();
						for (int i = 0; i < array.Length; i++)
							if (array [i] is object e && map.TryGetValue (e, out object m))
								copy.SetValue (m, i);
						f.SetValue (c, copy);
					}
				}
		}

		// Removes the object at the end of this frame, or t seconds (scaled time) later.
		public static void Destroy (Object obj, float t = 0f)
		{
			if (obj) PlayerLoop.destroyQueue.Add ((obj, Time.time + t));
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public T GetComponent<T> () { return owner.GetComponent<T> (); }
		public bool CompareTag (string t) { return owner.CompareTag (t); }
		public void SendMessage (string methodName, object value = null) { owner.SendMessage (methodName, value); }

		// Lists and other state that a clone must not share with its original.
		internal virtual void Cloned () { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb) {
					if (value) PlayerLoop.Wake (mb, false);
					else PlayerLoop.Sleep (mb);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool ready, awoken, started, live;

		internal override void Cloned () { ready = awoken = started = live = false; }

		public void Invoke (string methodName, float time) { PlayerLoop.invokes.Add (new PlayerLoop.Pending (this, methodName, Time.time + time, 0f)); }

		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			PlayerLoop.invokes.Add (new PlayerLoop.Pending (this, methodName, Time.time + time, repeatRate));
		}

		public void CancelInvoke (string methodName) { PlayerLoop.invokes.RemoveAll (p => p.owner == this && p.method == methodName); }

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			var c = new Coroutine (this, routine);
			if (gameObject.activeInHierarchy) {
				PlayerLoop.coroutines.Add (c);
				c.Advance ();
			} else
				Debug.Log ("Coroutine couldn't be started because " + name + " is inactive");
			return c;
		}

		public void StopAllCoroutines () { PlayerLoop.coroutines.RemoveAll (c => c.owner == this); }

		public static void print (object message) { Debug.Log (message); }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool isPrefab;
		bool active = true;
		Transform ownTransform;

		public string tag = "Untagged";

		public GameObject () : this ("New Game Object") { }

		public GameObject (string name)
		{
			this.name = name;
			ownTransform = new Transform ();
			ownTransform.owner = this;
			components.Add (ownTransform);
			PlayerLoop.objects.Add (this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get {
				Transform p = ownTransform.parent;
				return active && (p == null ? !isPrefab : p.gameObject.activeInHierarchy);
			}
		}

		public bool CompareTag (string t) { return tag == t; }

		public T GetComponent<T> ()
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T found) return found;
			return default (T);
		}

		// Outside a frame (the scene being built) the component wakes at the start of the next
		// frame; inside one, at once.
		public T AddComponent<T> () where T : Component
		{
			var c = (T)System.Activator.CreateInstance (typeof (T), true);
			c.owner = this;
			components.Add (c);
			// Unity's AddComponent calls Awake and OnEnable before it returns, whether or not a
			// frame is running.
			if (PlayerLoop.inFrame) PlayerLoop.Wake (c, true);
			return c;
		}

		public void SetActive (bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (activeInHierarchy == was) return;
			foreach (GameObject g in Tree ())
				if (g.activeInHierarchy == value)
					foreach (Component c in g.components.ToArray ()) {
						if (value) PlayerLoop.Wake (c, false);
						else if (c is MonoBehaviour mb) {
							PlayerLoop.Sleep (mb);
							mb.StopAllCoroutines ();
						}
					}
		}

		public void SendMessage (string methodName, object value = null)
		{
			// A message that no component handles is silently ignored here; Unity's SendMessage
			// logs an error by default when there is no receiver.
			foreach (Component c in components.ToArray ())
				if (c is MonoBehaviour && !c.destroyed)
					PlayerLoop.Call (c, methodName, value);
		}

		internal IEnumerable<GameObject> Tree ()
		{
			yield return this;
			foreach (Transform child in ownTransform.children.ToArray ())
				foreach (GameObject g in child.gameObject.Tree ())
					yield return g;
		}

		internal static GameObject CloneTree (GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject (source.name) { tag = source.tag, active = source.active };
			map [source] = g;
			map [source.transform] = g.transform;
			g.transform.Attach (parent);
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed) {
					var copy = (Component)c.CloneObject ();
					copy.owner = g;
					copy.Cloned ();
					g.components.Add (copy);
					map [c] = copy;
				}
			foreach (Transform child in source.transform.children)
				CloneTree (child.gameObject, g.transform, map);
			return g;
		}
	}
}
