/*
 * Tests camera-follow and utility components inside a SceneTest harness. Each test builds
 * GameObjects through the harness helpers, advances simulated time with Run, then asserts on
 * positions, activation state, labels or the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;
using Xunit;

public class UtilityTests : SceneTest
{
	// In each scene only that game's manager exists; its player faces +x with the camera target 2 up.
	[Fact]
	public void SmoothFollowTakesTheScenesPlayerAndStaysBehindIt ()
	{
		// The same rig is built for both game scenes, and the scene name's first letter picks
		// which controller, manager and level types to add.
		foreach (string scene in new [] { "USPRS_GamePlay", "PRT2_GamePlay" }) {
			PlayerLoop.Reset (scene);
			GameObject player = Obj ("Player"), dummy = Obj ("Dummy", player.transform);
			Transform target = Obj ("Target", dummy.transform).transform;
			player.transform.eulerAngles = new Vector3 (0, 90, 0);
			target.position = new Vector3 (0, 2, 0);
			if (scene [0] == 'U') {
				var pc = player.AddComponent<USPRS_PlayerController> ();
				pc.enabled = false;
				pc.dummyUperRotation = dummy.transform;
				var gm = Add<USPRS_GameManager> ("GM");
				gm.player = player;
				gm.levels = new [] { Add<USPRS_LevelStats> ("Level") };
				gm.levels [0].objectives = new Transform [0];
			} else {
				var pc = player.AddComponent<PRT2_PlayerController> ();
				pc.enabled = false;
				pc.dummyUperRotation = dummy.transform;
				var gm = Add<PRT2_GameManager> ("GM");
				gm.player = player;
				gm.controls = Obj ("Controls");
				gm.levels = new [] { Add<PRT2_LevelStats> ("Level") };
				gm.levels [0].objectives = new Transform [0];
			}
			var cam = Add<SmoothFollow> ("Camera");
			// The high damping lets the asserted pose be reached within the single 0.02 s step.
			cam.rotationDamping = cam.heightDamping = 50;
			Run (0.02f);
			Assert.Equal (target, cam.target);
			// The player faces +x, so the camera sits 10 behind the target at x = -10 and 5 above
			// its height of 2, giving y = 7.
			Assert.True (Vector3.Distance (new Vector3 (-10, 7, 0), cam.transform.position) < 1e-3f);
		}
	}

	[Fact]
	public void FollowTargetKeepsTheOffsetAboveTheTarget ()
	{
		var follow = Add<FollowTarget> ("Camera");
		follow.target = Obj ("Target").transform;
		follow.target.position = new Vector3 (1, 2, 3);
		Run (0.02f);
		// The expected position is 7.5 above (1, 2, 3).
		Assert.Equal (new Vector3 (1, 9.5f, 3), follow.transform.position);
	}

	[Fact]
	public void ActivatorMenuCyclesAndWraps ()
	{
		var menu = Add<SimpleActivatorMenu> ("Menu");
		menu.camSwitchButton = Add<GUIText> ("Label");
		menu.objects = new [] { Obj ("Cam A"), Obj ("Cam B") };
		Run (0.02f);
		// After the first update, the label shows the first object's name.
		Assert.Equal ("Cam A", menu.camSwitchButton.text);
		menu.NextCamera ();
		Assert.True (!menu.objects [0].activeSelf && menu.objects [1].activeSelf && menu.camSwitchButton.text == "Cam B");
		// A second call wraps from index 1 back to index 0.
		menu.NextCamera ();
		Assert.True (menu.objects [0].activeSelf && !menu.objects [1].activeSelf && menu.camSwitchButton.text == "Cam A");
	}

	[Fact]
	public void ForcedResetReloadsTheFirstScene ()
	{
		var reset = Add<ForcedReset> ("Reset");
		Run (0.1f);
		// Unity's bool conversion of a component is true while it has not been destroyed.
		Assert.True (reset);
		CrossPlatformInputManager.SetButtonDown ("ResetObject");
		Run (0.04f);
		// Unity's overloaded equality treats the destroyed component as null once the reset has
		// run.
		Assert.True (reset == null);
		Assert.Equal ("Main", SceneManager.GetActiveScene ().name);
	}
}
