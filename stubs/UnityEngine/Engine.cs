// Stand-in for Unity's engine services (not Unity's code): PlayerPrefs in memory, Application on a
// desktop player, Debug, scene loading, asset bundles and the script attributes.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object> ();

		public static int GetInt (string key, int defaultValue = 0) { return values.TryGetValue (key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt (string key, int value) { values [key] = value; }
		public static float GetFloat (string key, float defaultValue = 0f) { return values.TryGetValue (key, out object v) && v is float f ? f : defaultValue; }
		public static void SetFloat (string key, float value) { values [key] = value; }
		public static string GetString (string key, string defaultValue = "") { return values.TryGetValue (key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString (string key, string value) { values [key] = value; }
		public static void Save () { }
		public static void DeleteAll () { values.Clear (); }
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		// A desktop player: the Android and iPhone branches (ads) are skipped.
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string dataPath { get { return Path.Combine (Directory.GetCurrentDirectory (), "Data"); } }
		public static string persistentDataPath { get { return Path.Combine (Directory.GetCurrentDirectory (), "PersistentData"); } }
		public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene ().name; } }
		public static AsyncOperation LoadLevelAsync (string levelName) { return SceneManagement.SceneManager.LoadSceneAsync (levelName); }
	}

	public static class Debug
	{
		public static void Log (object message) { System.Console.WriteLine (message); }
	}

	public class AsyncOperation : YieldInstruction
	{
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation = true;

		internal virtual void Tick () { }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal string path;
		AssetBundle bundle;

		// Read before the load is done, it finishes the load at once.
		public AssetBundle assetBundle { get { Tick (); return bundle; } }

		internal override void Tick ()
		{
			if (isDone) return;
			isDone = true;
			progress = 1f;
			bundle = File.Exists (path) ? new AssetBundle () : null;
		}
	}

	// No bundle format can be read here: a bundle holds no scenes.
	public class AssetBundle : Object
	{
		public void Unload (bool unloadAllLoadedObjects) { }
		public string[] GetAllScenePaths () { return new string[0]; }

		public static AssetBundleCreateRequest LoadFromFileAsync (string path)
		{
			var request = new AssetBundleCreateRequest { path = path };
			PlayerLoop.operations.Add (request);
			return request;
		}
	}

	[System.AttributeUsage (System.AttributeTargets.Field)]
	public class SerializeField : System.Attribute { }

	[System.AttributeUsage (System.AttributeTargets.Field)]
	public class HideInInspector : System.Attribute { }

	[System.AttributeUsage (System.AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : System.Attribute
	{
		public RequireComponent (System.Type type) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; }

		internal Scene (string name) { this.name = name; }
	}

	// Scenes are not written here: a loaded scene is empty unless the host's part builds it.
	public static class SceneManager
	{
		internal static Scene activeScene = new Scene ("Main");

		class SceneLoad : AsyncOperation
		{
			public string sceneName;

			// Reaches 0.9 on the next frame and holds there until activation is allowed.
			internal override void Tick ()
			{
				progress = 0.9f;
				if (!allowSceneActivation) return;
				PlayerLoop.UnloadScene ();
				activeScene = new Scene (sceneName);
				progress = 1f;
				isDone = true;
			}
		}

		public static Scene GetActiveScene () { return activeScene; }
		public static Scene GetSceneAt (int index) { return activeScene; }

		public static AsyncOperation LoadSceneAsync (string sceneName)
		{
			var load = new SceneLoad { sceneName = sceneName };
			PlayerLoop.operations.Add (load);
			return load;
		}
	}
}
