/*
 * Tests for a level-selection screen and parking levels. Selection builds locked level buttons
 * under one parent. Manager builds levels of two parking spots, each with a minimap item. Park
 * sends OnTriggerEnter to a spot with the collider of a new Player-tagged object. The PlayerPrefs
 * values PPTRT_CurrentLevel and PPTRT_UnlockLevels carry progress from a won level to the
 * selection screen; a test reads this by building a selection after the win.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PPTRTTests : SceneTest
{
	// A level selection with n locked level buttons.
	static PPTRT_LevelSelection Selection (int n)
	{
		var s = Add<PPTRT_LevelSelection> ("Selection");
		s.gameObject.AddComponent<AudioSource> ();
		s.levels = Obj ("Levels").transform;
		for (int i = 0; i < n; i++)
			Add<Button> ("Level", s.levels).interactable = false;
		s.LoadingDailog = Obj ("Loading").transform;
		// Hidden at first, so the check after SelectLevel shows it was opened by that call.
		s.LoadingDailog.gameObject.SetActive (false);
		return s;
	}

	static bool[] Unlocked (PPTRT_LevelSelection s)
	{
		// One entry per child button, in child order.
		return Enumerable.Range (0, s.levels.childCount).Select (i => s.levels.GetChild (i).GetComponent<Button> ().interactable).ToArray ();
	}

	// A parking level manager whose levels hold two spots each.
	static PPTRT_GameManager Manager (int levels)
	{
		var gm = Add<PPTRT_GameManager> ("GM");
		gm.levels = new GameObject [levels];
		for (int i = 0; i < levels; i++) {
			gm.levels [i] = Obj ("Level");
			for (int j = 0; j < 2; j++)
				Add<PPTRT_ParkingScript> ("Spot", gm.levels [i].transform).gameObject.AddComponent<bl_MiniMapItem> ();
		}
		gm.dumyPlane = Obj ("DummyPlane");
		gm.winScreen = Obj ("Win");
		gm.dumyPlane.SetActive (false);
		gm.winScreen.SetActive (false);
		return gm;
	}

	static GameObject Park (PPTRT_GameManager gm, int level, int spot, string vehicle)
	{
		GameObject g = gm.levels [level].transform.GetChild (spot).gameObject;
		// The caller names the object; a spot entered by one named Plane turns on dumyPlane in the
		// win test.
		g.SendMessage ("OnTriggerEnter", Obj (vehicle, null, "Player").AddComponent<BoxCollider> ());
		return g;
	}

	[Fact]
	public void LevelSelectionUnlocksAndLoadsHeldUntilUpdate ()
	{
		var s = Selection (3);
		Run (0.02f);
		// With nothing stored, only the first button is unlocked.
		Assert.Equal (new [] { true, false, false }, Unlocked (s));
		s.SelectLevel (2);
		Assert.True (PlayerPrefs.GetInt ("PPTRT_CurrentLevel") == 2 && s.LoadingDailog.gameObject.activeSelf);
		Run (0.02f);
		// After one short run the load has stopped at progress 0.9 and the scene is still Main.
		// The switch comes only on the following run.
		Assert.Equal (0.9f, s.asyncLevelLoad.progress);
		Assert.Equal ("Main", SceneManager.GetActiveScene ().name);
		Run (0.02f);
		Assert.Equal ("PPTRT_GamePlay", SceneManager.GetActiveScene ().name);
		s = Selection (1);
		Run (0.02f);
		s.BackButton ();
		// BackButton leads to PPTRT_MainMenu within 0.06 s.
		Run (0.06f);
		Assert.Equal ("PPTRT_MainMenu", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void ParkingEverySpotWinsAndUnlocksTheNextLevel ()
	{
		// Current level 1 plays level index 0, so index 1 stays hidden.
		PlayerPrefs.SetInt ("PPTRT_CurrentLevel", 1);
		var gm = Manager (2);
		Run (0.02f);
		Assert.False (gm.levels [1].activeSelf);
		GameObject spot = Park (gm, 0, 0, "Car");
		// Parking on the same spot twice still leaves the level unwon below, so a spot counts
		// once.
		Park (gm, 0, 0, "Car");
		// At 1.9 s the spot is still shown with its icon; by 2.1 s it is hidden and its minimap
		// item removed.
		Run (1.9f);
		Assert.True (spot.activeSelf && spot.GetComponent<bl_MiniMapItem> ().iconShown);
		Run (0.2f);
		Assert.True (!spot.activeSelf && spot.GetComponent<bl_MiniMapItem> () == null);
		Assert.False (gm.winScreen.activeSelf || gm.dumyPlane.activeSelf);
		Park (gm, 0, 1, "Plane");
		// A vehicle named Plane brings up dumyPlane at once; the win screen follows within 2.1 s.
		Assert.True (gm.dumyPlane.activeSelf);
		Run (2.1f);
		Assert.True (gm.winScreen.activeSelf);
		var s = Selection (2);
		Run (0.02f);
		// The win raised the unlocked count, so both buttons of a fresh selection are enabled.
		Assert.Equal (new [] { true, true }, Unlocked (s));
	}

	// A replayed lower level and the last level unlock nothing.
	[Fact]
	public void OnlyTheHighestUnlockedLevelUnlocksAnExistingNext ()
	{
		// Level 1 is a replay below the highest unlocked (3), and level 3 is the last of three;
		// neither may raise the stored count.
		foreach (int level in new [] { 1, 3 }) {
			// Each pass starts from a fresh scene so the previous manager is gone.
			PlayerLoop.Reset ();
			PlayerPrefs.SetInt ("PPTRT_CurrentLevel", level);
			PlayerPrefs.SetInt ("PPTRT_UnlockLevels", 3);
			var gm = Manager (3);
			Run (0.02f);
			Park (gm, level - 1, 0, "Car");
			Park (gm, level - 1, 1, "Car");
			Run (2.1f);
			Assert.True (gm.winScreen.activeSelf);
			Assert.Equal (3, PlayerPrefs.GetInt ("PPTRT_UnlockLevels"));
		}
	}
}
