/*
 * Tests for the main menu and its robot showcase. Each test seeds PlayerPrefs, builds the menu
 * objects, runs a few frames, then calls the public menu methods. It then checks which screens,
 * level buttons, page arrows and stars are active. The PlayerPrefs keys written here are the ones
 * the assertions rely on, so a key that no longer matches only shows up as default values.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
	/// <summary>
	/// Built by Menu and shared with Stars, which reads its level buttons.
	/// </summary>
	USPRS_MainMenu menu;
	/// <summary>
	/// The one robot under the showcase; its active state tells whether the showcase is on screen.
	/// </summary>
	GameObject robot;

	// Four pages, level buttons with three hidden stars each, the three screens and a showcase robot.
	void Menu (int levels)
	{
		menu = Add<USPRS_MainMenu> ("Menu");
		menu.gameObject.AddComponent<AudioSource> ();
		menu._audioClip = new [] { new AudioClip (), new AudioClip () };
		menu.levelPages = Obj ("Pages").transform;
		// Four pages, all hidden at first; three NextPage calls from page 0 reach index 3, the
		// last one.
		for (int i = 0; i < 4; i++)
			Obj ("Page", menu.levelPages).SetActive (false);
		menu.levelBtns = new GameObject [levels];
		for (int i = 0; i < levels; i++) {
			menu.levelBtns [i] = Obj ("Level");
			// Buttons start locked, so any interactable button was enabled by the menu.
			menu.levelBtns [i].AddComponent<Button> ().interactable = false;
			for (int j = 0; j < 3; j++)
				Obj ("Star", menu.levelBtns [i].transform).SetActive (false);
		}
		// The order fixes the indices the tests use: 0 main, 1 level selection, 2 loading.
		menu.mainMenuScreens = new [] { Obj ("Main"), Obj ("Levels"), Obj ("Loading") };
		menu.rewardTxt = Add<Text> ("Points");
		menu.prevPageBtn = Add<Button> ("Prev");
		menu.nextPageBtn = Add<Button> ("Next");
		var show = Add<USPRS_MainMenuTransformation> ("Robots");
		robot = Obj ("Robot", show.transform);
		robot.AddComponent<Animator> ();
		show.robotTransform = new [] { robot.transform };
		show.delayTransform = new [] { 1f };
		menu.roboTransformations = show.gameObject;
	}

	int Stars (int level)
	{
		// Counts how many of the button's first three children, its stars, are active.
		return Enumerable.Range (0, 3).Count (j => menu.levelBtns [level].transform.GetChild (j).gameObject.activeSelf);
	}

	[Fact]
	public void MainMenuShowsLevelsTurnsPagesAndLoadsTheLevel ()
	{
		// With 40 stored, the level screen shows "POINTS: 40".
		PlayerPrefs.SetInt ("USPRS2_Reward", 40);
		// One stored unlocked level enables two buttons, indices 0 and 1, as the assertion below
		// shows.
		PlayerPrefs.SetInt ("USPRS2_UnlockedLevels", 1);
		// 0.6 lies between the 0.5 and 0.75 bounds of the star test, so level 0 shows two stars.
		PlayerPrefs.SetFloat ("USPRS2_LevelStarReward0", 0.6f);
		Menu (3);
		Run (0.02f);
		Assert.True (menu.mainMenuScreens [0].activeSelf && robot.activeSelf);
		menu.EnableLevelSelectionScreen ();
		Assert.Equal ("POINTS: 40", menu.rewardTxt.text);
		Assert.Equal (new [] { true, true, false }, menu.levelBtns.Select (b => b.GetComponent<Button> ().interactable));
		Assert.Equal (2, Stars (0));
		Assert.True (menu.mainMenuScreens [1].activeSelf && !robot.activeSelf);
		for (int i = 0; i < 3; i++)
			menu.NextPage ();
		Assert.True (menu.prevPageBtn.interactable && !menu.nextPageBtn.interactable && menu.levelPages.GetChild (3).gameObject.activeSelf);
		for (int i = 0; i < 3; i++)
			menu.PrevPage ();
		Assert.True (!menu.prevPageBtn.interactable && menu.nextPageBtn.interactable && !menu.levelPages.GetChild (3).gameObject.activeSelf);
		menu.GoBackToMainMenu ();
		Assert.True (menu.mainMenuScreens [0].activeSelf && robot.activeSelf);
		// The argument 3 is stored as 2, so the call takes a one-based level and stores it
		// zero-based.
		menu.OpenSelectedLevel (3);
		Assert.Equal (2, PlayerPrefs.GetInt ("USPRS2_OpenSelectedLevel"));
		Assert.True (menu.mainMenuScreens [2].activeSelf && !menu.mainMenuScreens [0].activeSelf);
		// The gameplay scene becomes active within 0.04 s of choosing the level.
		Run (0.04f);
		Assert.Equal ("USPRS_GamePlay", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void ShowcaseShowsEachRobotInTurnLoopsAndStops ()
	{
		var show = Add<USPRS_MainMenuTransformation> ("Robots");
		var robots = new [] { Obj ("Ford", show.transform), Obj ("GTR", show.transform) };
		foreach (GameObject r in robots) {
			r.AddComponent<Animator> ();
			r.SetActive (false);
		}
		show.robotTransform = robots.Select (r => r.transform).ToArray ();
		show.delayTransform = new [] { 1f, 0.5f };
		// Trace: by 1 s the first robot shows; 0.1 s later the second has replaced it; 0.5 s after
		// that the first is back, so the cycle wraps around.
		Run (1f);
		Assert.True (robots [0].activeSelf && !robots [1].activeSelf);
		Run (0.1f);
		Assert.True (!robots [0].activeSelf && robots [1].activeSelf);
		Run (0.5f);
		Assert.True (robots [0].activeSelf && !robots [1].activeSelf);
		show.DisableTransformation ();
		// After DisableTransformation, 3 s is enough for both the robot and the showcase object to
		// go inactive.
		Run (3f);
		Assert.False (robots [0].activeSelf || show.gameObject.activeSelf);
		// Each robot's Animator got a trigger named after its own object: Ford twice (two turns),
		// GTR once.
		Assert.Equal ("Ford Ford|GTR", string.Join ("|", robots.Select (r => string.Join (" ", r.GetComponent<Animator> ().triggers))));
	}

	// Lower stored fractions earn more stars; the bounds belong to the better rating.
	[Fact]
	public void StarsFollowTheStoredFraction ()
	{
		// Index i is level i: 0.5 gives three stars, 0.75 two, 0.9 one, 0.95 none, and 0 also
		// none.
		float[] fractions = { 0.5f, 0.75f, 0.9f, 0.95f, 0f };
		for (int i = 0; i < fractions.Length; i++)
			PlayerPrefs.SetFloat ("USPRS2_LevelStarReward" + i, fractions [i]);
		// Four unlocked levels make all five buttons interactable, so every level's stars are
		// filled in.
		PlayerPrefs.SetInt ("USPRS2_UnlockedLevels", 4);
		Menu (5);
		Run (0.02f);
		menu.EnableLevelSelectionScreen ();
		Assert.Equal (new [] { 3, 2, 1, 0, 0 }, Enumerable.Range (0, 5).Select (Stars));
	}
}
