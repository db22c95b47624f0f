// Stand-in for Unity's player loop (not Unity's code). The host's part (the example, the tests)
// builds a scene's objects in code and calls Step or Run to advance frames. Each frame: scene
// loads, Awake/OnEnable of what the host added, Start, FixedUpdate and rigidbody motion, Update,
// Invoke, coroutines, LateUpdate, then the destroys that are due.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal class Pending
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float repeat;

			public Pending (MonoBehaviour owner, string method, double due, float repeat)
			{
				this.owner = owner;
				this.method = method;
				this.due = due;
				this.repeat = repeat;
			}
		}

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Pending> invokes = new List<Pending> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static List<(Object obj, double due)> destroyQueue = new List<(Object, double)> ();
		internal static List<AsyncOperation> operations = new List<AsyncOperation> ();
		internal static bool inFrame;
		static Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo> ();

		// Exceptions thrown by messages: logged, and the loop goes on, as in Unity.
		public static List<System.Exception> errors = new List<System.Exception> ();

		// Empties the scene and every engine state; the active scene takes sceneName.
		public static void Reset (string sceneName = "Main")
		{
			foreach (GameObject g in objects.ToArray ())
				g.destroyed = true;
			objects.Clear ();
			invokes.Clear ();
			coroutines.Clear ();
			destroyQueue.Clear ();
			operations.Clear ();
			errors.Clear ();
			Time.Reset ();
			PlayerPrefs.DeleteAll ();
			CrossPlatformInputManager.Reset ();
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			SceneManager.activeScene = new Scene (sceneName);
		}

		// A GameObject kept out of the loop, to be cloned with Instantiate.
		public static GameObject Prefab (string name)
		{
			return new GameObject (name) { isPrefab = true };
		}

		public static void Run (float seconds, float deltaTime = 0.02f)
		{
			for (float t = 0f; t < seconds - 1e-4f; t += deltaTime)
				Step (deltaTime);
		}

		public static void Step (float deltaTime = 0.02f)
		{
			inFrame = true;
			try {
				Time.Advance (deltaTime);
				foreach (AsyncOperation op in operations.ToArray ())
					op.Tick ();
				operations.RemoveAll (op => op.isDone);
				var added = new List<Component> ();
				foreach (GameObject g in objects.ToArray ())
					foreach (Component c in g.components)
						if (c is MonoBehaviour mb && !mb.ready) added.Add (c);
				foreach (Component c in added)
					Wake (c, true);
				StartAll ();
				if (Time.timeScale > 0f) {
					// FixedUpdate runs exactly once per frame with the frame's deltaTime, while
					// Unity runs it zero or more times per frame at Time.fixedDeltaTime.
					Each ("FixedUpdate");
					// Bodies only move by their velocity: no gravity, drag or collisions, unlike
					// Unity's Rigidbody, which has useGravity on by default.
					foreach (GameObject g in objects.ToArray ())
						if (g.activeInHierarchy && g.GetComponent<Rigidbody> () is Rigidbody rb && !rb.isKinematic)
							g.transform.position += rb.velocity * Time.deltaTime;
					StartAll ();
				}
				Each ("Update");
				RunInvokes ();
				foreach (Coroutine c in coroutines.ToArray ())
					if (coroutines.Contains (c) && c.Ready ())
						c.Advance ();
				Each ("LateUpdate");
				foreach (var d in destroyQueue.ToArray ())
					if (d.due <= Time.timeAsDouble + 1e-6) {
						destroyQueue.Remove (d);
						DestroyNow (d.obj);
					}
			} finally {
				inFrame = false;
			}
		}

		static void StartAll ()
		{
			bool any = true;
			while (any) {
				any = false;
				foreach (GameObject g in objects.ToArray ())
					foreach (Component c in g.components.ToArray ())
						if (c is MonoBehaviour mb && mb.live && !mb.started && !mb.destroyed) {
							mb.started = any = true;
							Call (mb, "Start", null);
						}
			}
		}

		static void Each (string message)
		{
			foreach (GameObject g in objects.ToArray ())
				foreach (Component c in g.components.ToArray ())
					if (c is MonoBehaviour mb && mb.live && mb.started && !mb.destroyed)
						Call (mb, message, null);
		}

		static void RunInvokes ()
		{
			var due = invokes.FindAll (p => p.due <= Time.timeAsDouble + 1e-6);
			due.Sort ((a, b) => a.due.CompareTo (b.due));
			foreach (Pending p in due) {
				if (!invokes.Contains (p)) continue;
				if (p.owner.destroyed) {
					invokes.Remove (p);
					continue;
				}
				if (p.repeat > 0f) p.due += p.repeat;
				else invokes.Remove (p);
				Call (p.owner, p.method, null);
			}
		}

		// Awake once the component is part of the loaded scene and its GameObject is active, then
		// OnEnable while it is enabled.
		internal static void Wake (Component c, bool makeReady)
		{
			if (!(c is MonoBehaviour mb) || mb.destroyed) return;
			if (makeReady) mb.ready = true;
			if (!mb.ready || !mb.gameObject.activeInHierarchy) return;
			if (!mb.awoken) {
				mb.awoken = true;
				Call (mb, "Awake", null);
			}
			if (mb.enabled && !mb.live && mb.gameObject.activeInHierarchy && !mb.destroyed) {
				mb.live = true;
				Call (mb, "OnEnable", null);
			}
		}

		internal static void Sleep (MonoBehaviour mb)
		{
			if (!mb.live) return;
			mb.live = false;
			Call (mb, "OnDisable", null);
		}

		static void DestroyNow (Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go) {
				go.transform.Attach (null);
				foreach (GameObject g in go.Tree ()) {
					foreach (Component c in g.components)
						Remove (c);
					g.destroyed = true;
					objects.Remove (g);
				}
			} else if (obj is Component c) {
				Remove (c);
				c.gameObject.components.Remove (c);
			} else
				obj.destroyed = true;
		}

		static void Remove (Component c)
		{
			if (c is MonoBehaviour mb) {
				Sleep (mb);
				if (mb.awoken) Call (mb, "OnDestroy", null);
				invokes.RemoveAll (p => p.owner == mb);
				mb.StopAllCoroutines ();
			}
			c.destroyed = true;
		}

		// Everything of the old scene goes when a new scene is activated.
		internal static void UnloadScene ()
		{
			foreach (GameObject g in objects.ToArray ())
				if (g.transform.parent == null && !g.isPrefab)
					DestroyNow (g);
		}

		// Messages are found by name on the component's class or its bases, private ones too.
		internal static bool Call (Component target, string message, object argument)
		{
			System.Type type = target.GetType ();
			if (!methods.TryGetValue ((type, message), out MethodInfo m)) {
				for (System.Type t = type; m == null && t != null; t = t.BaseType)
					foreach (MethodInfo candidate in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (candidate.Name == message && candidate.GetParameters ().Length <= 1)
							m = candidate;
				methods [(type, message)] = m;
			}
			if (m == null) return false;
			try {
				m.Invoke (target, m.GetParameters ().Length == 0 ? null : new [] { argument });
			} catch (TargetInvocationException e) {
				errors.Add (e.InnerException);
				Debug.Log (e.InnerException);
			}
			return true;
		}
	}

	public static class Time
	{
		static double now;

		public static float time { get { return (float)now; } }
		internal static double timeAsDouble { get { return now; } }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;

		internal static void Advance (float dt)
		{
			frameCount++;
			deltaTime = dt * timeScale;
			now += deltaTime;
		}

		internal static void Reset ()
		{
			now = 0;
			deltaTime = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	// A running coroutine: yield null waits a frame, WaitForSeconds scaled time, an AsyncOperation
	// or another Coroutine until done, and a yielded IEnumerator runs nested.
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		object waitingFor;
		double resumeAt;
		int frame;
		internal bool done;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push (routine);
		}

		internal bool Ready ()
		{
			if (owner.destroyed || !owner.gameObject.activeInHierarchy) {
				PlayerLoop.coroutines.Remove (this);
				return false;
			}
			if (Time.frameCount <= frame) return false;
			if (waitingFor is WaitForSeconds) return Time.timeAsDouble >= resumeAt - 1e-6;
			if (waitingFor is AsyncOperation op) return op.isDone;
			if (waitingFor is Coroutine c) return c.done;
			return true;
		}

		internal void Advance ()
		{
			while (stack.Count > 0) {
				IEnumerator top = stack.Peek ();
				bool more;
				try {
					more = top.MoveNext ();
				} catch (System.Exception e) {
					PlayerLoop.errors.Add (e);
					Debug.Log (e);
					stack.Clear ();
					break;
				}
				if (!more) {
					stack.Pop ();
					continue;
				}
				if (top.Current is IEnumerator nested) {
					stack.Push (nested);
					continue;
				}
				waitingFor = top.Current;
				frame = Time.frameCount;
				if (waitingFor is WaitForSeconds w) resumeAt = Time.timeAsDouble + w.seconds;
				return;
			}
			done = true;
			PlayerLoop.coroutines.Remove (this);
		}
	}
}
