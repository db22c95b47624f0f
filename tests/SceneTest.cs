using UnityEngine;
using Xunit;

// The engine stand-in is static, one scene at a time: tests run one after another.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh, empty scene, and small builders for the objects a scene holds.
/// </summary>
public abstract class SceneTest
{
	protected SceneTest (string sceneName = "Main") { PlayerLoop.Reset (sceneName); }

	protected static GameObject Obj (string name, Transform parent = null, string tag = "Untagged")
	{
		var g = new GameObject (name) { tag = tag };
		g.transform.SetParent (parent);
		return g;
	}

	protected static T Add<T> (string name, Transform parent = null) where T : Component
	{
		return Obj (name, parent).AddComponent<T> ();
	}

	// Runs frames until the time has passed; no message may have thrown on the way.
	protected static void Run (float seconds)
	{
		PlayerLoop.Run (seconds);
		Assert.Empty (PlayerLoop.errors);
	}
}
