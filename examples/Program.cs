/*
 * Main fills every reference the game scripts read with fresh objects and picks the level through
 * PlayerPrefs. It then drives play with PlayerLoop calls and prints what the UI shows after each
 * stage. Every field is set before the first PlayerLoop.Step. The run ends on the saved reward,
 * the unlock count and the state of the Win screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.Utility;

// Builds one PRT2 level in code, as its scene would hold it, and plays it: story, instructions,
// mission start, then the player walks into the car that is the level's only objective.
public static class Program
{
	static GameObject Obj (string name, Transform parent = null)
	{
		var g = new GameObject (name);
		g.transform.SetParent (parent);
		return g;
	}

	static T Add<T> (string name) where T : Component { return Obj (name).AddComponent<T> (); }

	/// <summary>
	/// Names of the active screens, each followed by a space; empty when none is active.
	/// </summary>
	static string Screens (PRT2_UIManager ui)
	{
		string shown = "";
		foreach (GameObject s in ui.UIScreens)
			if (s.activeSelf) shown += s.name + " ";
		return shown;
	}

	public static void Main ()
	{
		PlayerLoop.Reset ("PRT2_GamePlay");
		// Zero makes PRT2_GameManager.Awake keep levels[0], the only level, active.
		PlayerPrefs.SetInt ("OpenSelectedLevel", 0);

		var level = Add<PRT2_LevelStats> ("Level 1");
		level.storyTxt = "The city needs a driver.";
		level.instruction = "Get into the car.";
		level.levelTime = 120;
		level.levelPoints = 500;
		// Awake reads objVehicles[0] only when loadVehicle is set, so this empty array holds only
		// while it is not.
		level.objVehicles = new Transform [0];
		var car = Obj ("Car", level.transform);
		car.AddComponent<BoxCollider> ().isTrigger = true;
		car.AddComponent<PRT2_EnterCar> ();
		// With one objective, the first updateObjective hides it and moves objCount to 1, equal to
		// Length, so it calls uiManager.GameOver(true).
		level.objectives = new [] { car.transform };

		var player = Obj ("Player");
		player.tag = "CharPlayer";
		player.AddComponent<CapsuleCollider> ();
		player.AddComponent<Animator> ();
		player.AddComponent<AudioSource> ();
		player.AddComponent<ThirdPersonCharacter> ();
		player.AddComponent<ThirdPersonUserControl> ();
		var pc = player.AddComponent<PRT2_PlayerController> ();
		pc.dummyUperRotation = Obj ("Pivot", player.transform).transform;
		Obj ("CamTarget", pc.dummyUperRotation);
		// CamTarget is created before Shoulder, so it is the pivot's child 0.
		Obj ("Shoulder", pc.dummyUperRotation);
		pc.shootingModeBtn = Obj ("AimButton");
		var cam = Add<SmoothFollow> ("Main Camera");
		pc.mainCam = cam.transform;

		var gm = Add<PRT2_GameManager> ("GameManager");
		gm.levels = new [] { level };
		gm.player = player;
		gm.controls = Obj ("Controls");
		gm.healthSlider = Add<Slider> ("Health");
		gm.TimerScript = Add<PRT2_TimerScript> ("Timer");
		gm.TimerScript.timerText = Add<Text> ("TimerText");

		var ui = Add<PRT2_UIManager> ("UIManager");
		ui.gameObject.AddComponent<AudioSource> ();
		// The order sets the indexes used below: 0 is the Start screen that is clicked and 2 is
		// the Win screen that is checked.
		string[] names = { "Start", "Pause", "Win", "Lose", "Loading", "ShipControls" };
		ui.UIScreens = new GameObject [names.Length];
		for (int i = 0; i < names.Length; i++)
			ui.UIScreens [i] = Obj (names [i]);
		ui.stopAudios = new AudioSource [0];
		ui.nextLevelBtn = Obj ("Next");
		ui.rewardTxt = Add<Text> ("RewardText");
		ui.StartingStory = Obj ("Story");
		ui.instructionBox = Obj ("Instructions");
		ui.StoryText = Add<AudioSource> ("StoryText").gameObject.AddComponent<Text> ();
		ui.textbox = Add<AudioSource> ("InstructionText").gameObject.AddComponent<Text> ();
		gm.uiManager = ui;

		PlayerLoop.Step ();
		Console.WriteLine ("Screens shown: " + Screens (ui));
		Console.WriteLine ("Camera follows: " + cam.target.name);

		var start = ui.UIScreens [0].AddComponent<Button> ();
		// Listeners run in the order added, so the Start screen hides before ShowStory runs.
		start.onClick.AddListener (() => ui.UIScreens [0].SetActive (false));
		start.onClick.AddListener (ui.ShowStory);
		start.onClick.Invoke ();
		PlayerLoop.Run (2f);
		Console.WriteLine ("Story: " + ui.StoryText.text);
		ui.CloseStoryBox ();
		PlayerLoop.Run (1f);
		Console.WriteLine ("Instructions: " + ui.textbox.text);
		ui.CloseMissionDialog ();
		PlayerLoop.Run (1.5f);
		// PRT2_TimerScript writes the time as whole minutes and two-digit seconds from the
		// ceiling: 118.5 s left gives 119, shown as 1:59.
		Console.WriteLine ("Controls shown: " + gm.controls.activeSelf + ", time left " + gm.TimerScript.timerText.text);

		// The physics engine reports the player walking into the car's trigger.
		car.SendMessage ("OnTriggerEnter", player.GetComponent<Collider> ());
		// The Time.time bound ends the loop even if gameOver is never set.
		while (!gm.gameOver && Time.time < 10f)
			PlayerLoop.Step ();

		Console.WriteLine ("Screens shown: " + Screens (ui));
		Console.WriteLine (ui.rewardTxt.text + ", total " + PlayerPrefs.GetInt ("Reward"));
		Console.WriteLine ("Unlocked level: " + (PlayerPrefs.GetInt ("UnlockedLevels") + 1));
		Console.WriteLine (ui.UIScreens [2].activeSelf ? "Level 1 won." : "Level 1 not won.");
	}
}
