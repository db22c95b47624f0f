/*
 * Tests for a level-based shooter. Build resets into PRT2_GamePlay and assembles the level stats,
 * a CharPlayer-tagged player, the game manager with its health slider and timer, and a UI manager
 * with six screens. The tests then call manager, UI, player and enemy methods or send collision
 * messages, and read screen states. The assertions use screen 0 at the start, 1 for pause, 2 for a
 * win and 3 for a loss. Probe counts clones of the prefabs it is put on, so missiles, enemy
 * bullets and blasts can be counted.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.Utility;
using Xunit;

public class PRT2Tests : SceneTest
{
	// Counts the clones of a prefab that carries it (bullets, missiles).
	class Probe : MonoBehaviour
	{
		/// <summary>
		/// Static and shared by every prefab that carries Probe; Build sets it back to zero.
		/// </summary>
		public static int n;
		void Awake () { n++; }
	}

	PRT2_GameManager gm;
	PRT2_UIManager ui;
	PRT2_LevelStats level;
	GameObject player;

	Transform Objective (int i) { return level.objectives [i]; }
	bool Screen (int i) { return ui.UIScreens [i].activeSelf; }

	// A PRT2 scene at level n whose objectives are empty parents, with the UI, the manager and its timer.
	void Build (int n = 0, int objectives = 2)
	{
		// Resetting here lets one test build several scenes in turn.
		PlayerLoop.Reset ("PRT2_GamePlay");
		Probe.n = 0;
		// The manager plays levels[n]; the lower entries only fill the array.
		PlayerPrefs.SetInt ("OpenSelectedLevel", n);
		var levels = new PRT2_LevelStats [n + 1];
		for (int i = 0; i <= n; i++)
			levels [i] = Add<PRT2_LevelStats> ("Level");
		level = levels [n];
		level.objectives = new Transform [objectives];
		for (int i = 0; i < objectives; i++)
			level.objectives [i] = Obj ("Objective", level.transform).transform;
		level.objVehicles = new Transform [0];
		// 60 s shows as "0:59" one second after the controls appear.
		level.levelTime = 60;
		// Added to a stored 100, these 500 points give the 600 checked after the win.
		level.levelPoints = 500;
		level.storyTxt = "Go";
		level.instruction = "Aim";
		player = Obj ("Player", null, "CharPlayer");
		player.AddComponent<CapsuleCollider> ();
		gm = Add<PRT2_GameManager> ("GM");
		gm.levels = levels;
		gm.player = player;
		gm.controls = Obj ("Controls");
		gm.healthSlider = Add<Slider> ("Health");
		gm.TimerScript = Add<PRT2_TimerScript> ("Timer");
		gm.TimerScript.timerText = Add<Text> ("Time");
		gm.uiManager = ui = Add<PRT2_UIManager> ("UI");
		ui.gameObject.AddComponent<AudioSource> ();
		ui.gameLoseAudio = new AudioClip ();
		// Six screens, indexed as noted above.
		ui.UIScreens = new GameObject [6];
		for (int i = 0; i < 6; i++)
			ui.UIScreens [i] = Obj ("Screen");
		ui.stopAudios = new [] { Add<AudioSource> ("Music") };
		ui.nextLevelBtn = Obj ("Next");
		ui.rewardTxt = Add<Text> ("Reward");
		ui.StartingStory = Hidden ("Story");
		ui.instructionBox = Hidden ("Instructions");
		ui.StoryText = Add<AudioSource> ("StoryText").gameObject.AddComponent<Text> ();
		ui.textbox = Add<AudioSource> ("Textbox").gameObject.AddComponent<Text> ();
	}

	GameObject Hidden (string name)
	{
		var g = Obj (name);
		g.SetActive (false);
		return g;
	}

	PRT2_PlayerController Controller ()
	{
		var p = player.AddComponent<PRT2_PlayerController> ();
		player.AddComponent<Animator> ();
		player.AddComponent<AudioSource> ();
		player.AddComponent<ThirdPersonCharacter> ();
		player.AddComponent<ThirdPersonUserControl> ();
		p.dummyUperRotation = Obj ("Pivot", player.transform).transform;
		Obj ("Normal", p.dummyUperRotation);
		Obj ("Shoulder", p.dummyUperRotation);
		p.playerUperBody = p.playerUperArm = Obj ("Spine", player.transform).transform;
		p.mainCam = Add<SmoothFollow> ("Camera").transform;
		p.bulletSpawnPoint = player.transform;
		p.muzzle = Add<ParticleSystem> ("Muzzle");
		p.bullets = Add<AudioSource> ("Bullets").gameObject.AddComponent<ParticleSystem> ();
		// Probe on the missile prefab makes Probe.n count missiles fired by the player.
		p.missile = PlayerLoop.Prefab ("Missile");
		p.missile.AddComponent<Probe> ();
		p.touchPannal = Add<Image> ("Touch").gameObject;
		p.gunMesh = Hidden ("Gun");
		p.crossHair = Hidden ("CrossHair");
		p.shootingModeBtn = Obj ("AimButton");
		p.fireButton = Hidden ("Fire");
		p.missileButton = Hidden ("MissileButton");
		// The handler names match the virtual buttons pressed through CrossPlatformInputManager.
		p.fireButton.AddComponent<ButtonHandler> ().Name = "FireBullets";
		p.missileButton.AddComponent<ButtonHandler> ().Name = "FireMissile";
		return p;
	}

	// An enemy with its canvas (child 0), health slider and minimap item.
	static T Enemy<T> (Transform parent, float x, float z) where T : Component
	{
		var g = Obj ("Enemy", parent);
		g.transform.position = new Vector3 (x, 0, z);
		// The canvas must be child 0; callers read it back with GetChild (0) as mainCanvas.
		Obj ("Canvas", g.transform);
		g.AddComponent<Slider> ();
		g.AddComponent<bl_MiniMapItem> ();
		g.AddComponent<CapsuleCollider> ();
		return g.AddComponent<T> ();
	}

	PRT2_EnemyFireGrounded Gunner (Transform parent, float x)
	{
		var e = Enemy<PRT2_EnemyFireGrounded> (parent, x, 10);
		e.mainCanvas = e.transform.GetChild (0).gameObject;
		e.healthSlider = e.GetComponent<Slider> ();
		e.bullet = PlayerLoop.Prefab ("Bullet");
		e.bullet.AddComponent<Probe> ();
		e.bulletSpawnLocation = e.transform;
		// One shot and one gun sound every 0.5 s.
		e.fireRate = e.fireRateSound = 0.5f;
		e.maxRange = 400;
		return e;
	}

	void Hit (Component target, string message, Collider other)
	{
		// OnCollisionEnter handlers take a Collision built around the collider; trigger handlers
		// take the collider itself.
		target.SendMessage (message, message == "OnCollisionEnter" ? new Collision (other, Vector3.zero) : other);
	}

	[Fact]
	public void LevelFlowFromStoryToWin ()
	{
		Build ();
		PlayerPrefs.SetInt ("Reward", 100);
		Run (0.1f);
		// At start the first screen is up, the controls are hidden and only the first objective is
		// active.
		Assert.True (Screen (0) && !gm.controls.activeSelf && !Objective (1).gameObject.activeSelf);
		ui.ShowStory ();
		Run (0.2f);
		Assert.True (ui.StartingStory.activeSelf);
		Assert.Equal ("Go", ui.StoryText.text);
		ui.CloseStoryBox ();
		Run (0.2f);
		Assert.True (!ui.StartingStory.activeSelf && ui.instructionBox.activeSelf);
		Assert.Equal ("Aim", ui.textbox.text);
		ui.CloseMissionDialog ();
		Run (1.1f);
		Assert.True (gm.controls.activeSelf && !ui.instructionBox.activeSelf);
		// One second after the mission dialog closes, the 60 s timer reads "0:59".
		Assert.Equal ("0:59", gm.TimerScript.timerText.text);
		ui.OnPause ();
		Run (2f);
		Assert.True (Screen (1) && Time.timeScale == 0 && ui.stopAudios [0].mute);
		// While paused with time scale 0, two seconds pass without the timer text changing.
		Assert.Equal ("0:59", gm.TimerScript.timerText.text);
		ui.OnResume ();
		Assert.True (!Screen (1) && Time.timeScale == 1 && !ui.stopAudios [0].mute);
		// The first of two objectives done shows objective 1 without a win; the second call wins.
		gm.updateObjective ();
		Assert.True (Objective (1).gameObject.activeSelf && !Screen (2));
		gm.updateObjective ();
		Assert.True (Screen (2) && ui.nextLevelBtn.activeSelf && gm.TimerScript.stop);
		Assert.Equal (600, PlayerPrefs.GetInt ("Reward"));
		// Winning level 0 stores 1 as the unlocked count.
		Assert.Equal (1, PlayerPrefs.GetInt ("UnlockedLevels"));
		// Level 14 is the last of the fifteen levels Build creates here, and it has one objective.
		Build (14, 1);
		PlayerPrefs.SetInt ("UnlockedLevels", 14);
		Run (0.1f);
		gm.updateObjective ();
		Assert.True (Screen (2) && !ui.nextLevelBtn.activeSelf);
		// Winning the last level shows no next button and leaves the count at 14.
		Assert.Equal (14, PlayerPrefs.GetInt ("UnlockedLevels"));
	}

	[Fact]
	public void PlayerAimsByLevelFiresAndTurns ()
	{
		PRT2_PlayerController p = null;
		// At level 6 the missile button stays hidden, at level 7 the fire button, and at level 0
		// both show.
		foreach (int n in new [] { 6, 7, 0 }) {
			Build (n);
			p = Controller ();
			Run (0.1f);
			p.ActivateShootingMode ();
			Assert.True (p.fireButton.activeSelf == (n != 7) && p.missileButton.activeSelf == (n != 6));
		}
		Assert.True (p.mainCam.parent == p.shoulderCam && !p.mainCam.GetComponent<SmoothFollow> ().enabled);
		Assert.True (p.gunMesh.activeSelf && p.crossHair.activeSelf);
		CrossPlatformInputManager.SetButtonDown ("FireBullets");
		CrossPlatformInputManager.SetAxis ("HorizontalSwipe", 1000);
		// Two seconds with a swipe of 1000 turn the player to a yaw between 1 and 90 degrees.
		Run (2f);
		Assert.True (p.bullets.isPlaying && p.muzzle.isPlaying);
		Assert.NotEmpty (p.bullets.GetComponent<AudioSource> ().played);
		Assert.InRange (player.transform.eulerAngles.y, 1, 90);
		// Up then Down makes each pass a new press; three presses 2.1 s apart spawn only two
		// missiles.
		for (int i = 0; i < 3; i++) {
			CrossPlatformInputManager.SetButtonUp ("FireMissile");
			CrossPlatformInputManager.SetButtonDown ("FireMissile");
			Run (2.1f);
		}
		Assert.Equal (2, Probe.n);
		p.ActivateShootingMode ();
		// A second ActivateShootingMode unparents the camera, hides the gun and fire button and
		// releases FireBullets.
		Assert.True (p.mainCam.parent == null && !p.gunMesh.activeSelf && !p.fireButton.activeSelf);
		Assert.False (CrossPlatformInputManager.GetButton ("FireBullets"));
	}

	[Fact]
	public void GunnerFiresInRangeAndKillsAdvanceObjective ()
	{
		Build ();
		// This gunner is not under an objective, so killing it is not part of the objective count.
		Gunner (null, 40);
		var e = Enemy<PRT2_EnemyDamage> (Objective (0), 0, 5);
		e.mainCanvas = e.transform.GetChild (0).gameObject;
		e.healthSlider = e.GetComponent<Slider> ();
		var e2 = Enemy<PRT2_EnemyDamage> (Objective (0), 0, 5);
		e2.mainCanvas = e2.transform.GetChild (0).gameObject;
		e2.healthSlider = e2.GetComponent<Slider> ();
		var h = Enemy<PRT2_EnemyHeliShooter> (Objective (0), 0, 5);
		h.mainCanvas = h.transform.GetChild (0).gameObject;
		h.healthSlider = h.GetComponent<Slider> ();
		// This gunner sits under objective 1, so killing it completes the level.
		var g = Gunner (Objective (1), 0);
		e2.useBlastOnDeath = h.useBlastOnDeath = true;
		// The two share one prefab; the Probe on it also counts their blasts, together with gunner
		// bullets.
		e2.blast = h.blast = PlayerLoop.Prefab ("Blast");
		e2.blast.AddComponent<Probe> ();
		Run (0.1f);
		e.ReduceEnemyHealth (100);
		Run (1.2f);
		Assert.False (Objective (1).gameObject.activeSelf);
		// The last kill comes 0.6 s after the one before it; a second hit on the dying gives no
		// second blast.
		e2.ReduceEnemyHealth (100);
		e2.ReduceEnemyHealth (100);
		Run (0.6f);
		h.ReduceEnemyHeliHealth (100);
		h.ReduceEnemyHeliHealth (100);
		Run (0.1f);
		Assert.Equal (2, Probe.n);
		// From here the count covers only what spawns after the last kill.
		Probe.n = 0;
		Run (1.1f);
		Assert.True (Objective (1).gameObject.activeSelf);
		Assert.Equal (1, Probe.n);
		player.transform.position = new Vector3 (0, 0, -30);
		Run (1f);
		// With the player at z -30, one more second adds no clone.
		Assert.Equal (1, Probe.n);
		g.ReduceEnemyHealth (100);
		Run (1.2f);
		// Killing the gunner under objective 1 shows the win screen within 1.2 s.
		Assert.True (Screen (2));
		player.transform.position = new Vector3 (40, 0, 0);
		Run (1f);
		// After the win, moving the player to x 40 adds no new shot.
		Assert.Equal (1, Probe.n);
	}

	[Fact]
	public void ShotsLowerHealthToLossCarAdvancesAndCrashLoses ()
	{
		Build ();
		var car = Add<PRT2_EnterCar> ("Car", Objective (0));
		var shot = Add<EnemyBulletMover> ("Bullet");
		var missile = Add<PRT2_EnemyMissileMover> ("Missile");
		shot.gameObject.AddComponent<Rigidbody> ();
		missile.gameObject.AddComponent<Rigidbody> ();
		missile.damage = 90;
		shot.Lifetime = missile.Lifetime = 5;
		Run (0.1f);
		// Entering the car completes objective 0, which is hidden while objective 1 appears.
		Hit (car, "OnTriggerEnter", player.GetComponent<Collider> ());
		Run (0.2f);
		Assert.True (Objective (1).gameObject.activeSelf && !Objective (0).gameObject.activeSelf);
		Hit (shot, "OnTriggerEnter", player.GetComponent<Collider> ());
		Run (0.1f);
		// One shot takes 10 off the slider, 100 to 90, and the shot object is destroyed.
		Assert.True (gm.healthSlider.value == 90 && shot == null);
		Hit (missile, "OnCollisionEnter", player.GetComponent<Collider> ());
		// The 90-damage missile brings health to 0. The loss screen comes between 1.9 s and 2.1 s
		// later.
		Run (1.9f);
		Assert.True (gm.healthSlider.value == 0 && !Screen (3));
		Run (0.2f);
		Assert.True (Screen (3));
		Build ();
		var plane = Add<PRT2_DestroyPlane> ("Plane");
		Run (0.1f);
		Hit (plane, "OnCollisionEnter", Add<BoxCollider> ("Ground"));
		Run (2.1f);
		// A crash into an untagged object causes no loss.
		Assert.False (Screen (3));
		Hit (plane, "OnCollisionEnter", Obj ("Rock", null, "Destroy").AddComponent<BoxCollider> ());
		Run (2.1f);
		// A crash into a Destroy-tagged object shows the loss screen within 2.1 s.
		Assert.True (Screen (3));
	}

	[Fact]
	public void LossComesOnceAndNeverAfterWin ()
	{
		Build ();
		Run (0.1f);
		gm.ReducePlayerHealth (100);
		gm.GameLoseDelay ();
		Run (4f);
		// Death by damage and a direct GameLoseDelay together play the lose clip once.
		Assert.Single (ui.GetComponent<AudioSource> ().played, ui.gameLoseAudio);
		Build (0, 1);
		Run (0.1f);
		gm.GameLoseDelay ();
		// The win in the same frame as the pending loss wins out: screen 2 shows and screen 3
		// never does.
		gm.updateObjective ();
		gm.ReducePlayerHealth (100);
		Run (2.1f);
		Assert.True (Screen (2) && !Screen (3));
	}

	[Fact]
	public void TimerLosesAtZeroAndHoldsWhileStopped ()
	{
		Build ();
		// Set before the first frames so the timer starts from one second.
		level.levelTime = 1;
		Run (0.1f);
		ui.CloseMissionDialog ();
		Run (0.1f);
		Assert.Equal ("0:01", gm.TimerScript.timerText.text);
		gm.TimerScript.stop = true;
		Run (3f);
		// With stop set, three seconds leave the text at "0:01".
		Assert.Equal ("0:01", gm.TimerScript.timerText.text);
		gm.TimerScript.stop = false;
		Run (1f);
		Assert.Equal ("0:00", gm.TimerScript.timerText.text);
		Run (2.1f);
		// Reaching "0:00" brings the loss screen within 2.1 s.
		Assert.True (Screen (3));
	}
}
