/*
 * Tests for the robot game scene. The constructor resets into USPRS_GamePlay, and Scene builds two
 * levels that share their objectives: a ShootTarget object, then T1, which holds a Rings-tagged
 * ring. Scene also adds a CharPlayer robot with a player controller and a Player-tagged car named
 * GTR with sound and transformation scripts. Pre puts Made on a prefab so every clone logs its
 * name, and Count tallies those names per prefab. Tests send collisions and triggers with
 * SendMessage, press virtual buttons, run frames, then check objCount, screens, PlayerPrefs,
 * health sliders and transforms.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Vehicles.Aeroplane;
using Xunit;

// Put on a prefab: each clone records its name when it wakes.
public class Made : MonoBehaviour
{
	/// <summary>
	/// Static, so it spans scenes; Scene clears it each time a scene is built.
	/// </summary>
	public static List<string> names = new List<string> ();

	void Awake () { names.Add (name); }
}

public class USPRSTests : SceneTest
{
	USPRS_GameManager gm;
	USPRS_LevelStats lv;
	GameObject robot, car, win, lose;
	Transform cam, t1;
	Collider ring;

	/// <summary>
	/// Every test starts on level 0 with no unlocked levels; tests that need another setup reset
	/// and call Scene again.
	/// </summary>
	public USPRSTests () : base ("USPRS_GamePlay") { Scene (0, 0); }

	static GameObject Off (string name, Transform parent = null)
	{
		var g = Obj (name, parent);
		g.SetActive (false);
		return g;
	}

	static GameObject Pre (string name)
	{
		var p = PlayerLoop.Prefab (name);
		p.AddComponent<Made> ();
		return p;
	}

	/// <summary>
	/// Clones are named after their prefab plus "(Clone)", so only exact matches count.
	/// </summary>
	static int Count (string prefab) { return Made.names.FindAll (n => n == prefab + "(Clone)").Count; }

	static void Press (string button)
	{
		// Releasing first makes every call start a fresh press, even if the button is already
		// down.
		CrossPlatformInputManager.SetButtonUp (button);
		CrossPlatformInputManager.SetButtonDown (button);
	}

	// Two levels with the objectives a shoot target, then a holder of a ring; a robot and a car.
	void Scene (int level, int unlocked)
	{
		Made.names.Clear ();
		PlayerPrefs.SetInt ("USPRS2_OpenSelectedLevel", level);
		PlayerPrefs.SetInt ("USPRS2_UnlockedLevels", unlocked);
		gm = Add<USPRS_GameManager> ("GM");
		gm.winScreen = win = Off ("Win");
		gm.loseScreen = lose = Off ("Lose");
		gm.healthSlider = Add<Slider> ("HP");
		gm.robToGTRBtn = Off ("RG");
		gm.robToFordBtn = Off ("RF");
		gm.gtrToRobBtn = Off ("GR");
		gm.fordToRobBtn = Off ("FR");
		gm.dummyTruck = Obj ("Truck");
		var t0 = Obj ("T0", null, "ShootTarget");
		// T0 needs a collider because missiles hit it through GetComponent<Collider>.
		t0.AddComponent<Collider> ();
		t1 = Obj ("T1").transform;
		// The ring is a child of T1, so it only becomes active with objective 1.
		ring = Ring ();

		gm.player = robot = Obj ("Robot", null, "CharPlayer");
		robot.AddComponent<Collider> ();
		robot.AddComponent<Animator> ();
		robot.AddComponent<USPRS_TriggerDetector> ();
		robot.AddComponent<USPRS_TransformationScript> ();
		var pc = robot.AddComponent<USPRS_PlayerController> ();
		pc.dummyUperRotation = Obj ("Dummy", robot.transform).transform;
		Obj ("Normal", pc.dummyUperRotation);
		Obj ("Shoulder", pc.dummyUperRotation);
		pc.shootingModeBtn = Obj ("Mode");
		pc.mainCam = cam = Obj ("Cam").transform;
		// The follow camera sits on the same object as the mouse look and shake, so tests can
		// check which of them is enabled in aim mode.
		gm.cameraFollow = cam.gameObject.AddComponent<SmoothFollow> ();
		cam.gameObject.AddComponent<USPRS_SmoothMouseLook> ().enabled = false;
		cam.gameObject.AddComponent<USPRS_ShakeObject> ();

		car = Obj ("GTR", null, "Player");
		car.AddComponent<Collider> ();
		car.AddComponent<Animator> ();
		car.AddComponent<Rigidbody> ();
		car.AddComponent<AudioSource> ();
		car.AddComponent<RCC_CarControllerV3> ();
		car.AddComponent<USPRS_TriggerDetector> ();
		car.AddComponent<USPRS_TransformationScript> ();
		var snd = car.AddComponent<USPRS_VehicleSoundController> ();
		snd.directionalArrow = Obj ("Arrow");
		// With these bounds the sound test gets a pitch of 1.2 at speed 20: 0.8 + (1.6 - 0.8) * 20
		// / 40.
		snd.minPitch = 0.8f;
		snd.maxPitch = 1.6f;
		snd.maxVelocity = 40;

		gm.levels = new USPRS_LevelStats [2];
		for (int i = 0; i < 2; i++) {
			var l = gm.levels [i] = Add<USPRS_LevelStats> ("L" + i);
			// Both levels share the same objective objects, so which level is open changes only
			// the points and flags read.
			l.objectives = new [] { t0.transform, t1 };
			l.objVehicles = new [] { car.transform };
			l.levelTime = 100;
			// Winning adds 50, so a stored 5 becomes 55.
			l.levelPoints = 50;
			l.healthBar = true;
		}
		lv = gm.levels [level];
	}

	Collider Ring ()
	{
		var r = Obj ("Ring", t1, "Rings");
		r.AddComponent<bl_MiniMapItem> ();
		return r.AddComponent<Collider> ();
	}

	static T Foe<T> (string tag) where T : Component
	{
		var g = Obj (tag, null, tag);
		g.AddComponent<CapsuleCollider> ();
		g.AddComponent<bl_MiniMapItem> ();
		Obj ("Gun", g.transform);
		// Dynamic because the three enemy types are set up through fields of the same names but
		// share no base type shown here.
		dynamic e = g.AddComponent<T> ();
		e.mainCanvas = Obj ("Canvas");
		e.healthSlider = Add<Slider> ("HP");
		e.blast = Pre ("Blast");
		e.useBlastOnDeath = true;
		return e;
	}

	static T Shot<T> () where T : Component
	{
		var s = Add<T> ("Shot");
		s.gameObject.AddComponent<Rigidbody> ();
		return s;
	}

	static USPRS_MissileMover Missile ()
	{
		var m = Shot<USPRS_MissileMover> ();
		// A five-second lifetime keeps the missile alive through each test's short runs.
		m.Lifetime = 5;
		m.collisionEffect = Pre ("Fx");
		return m;
	}

	[Fact]
	public void LevelWonIsSavedAndShownInTheMenu ()
	{
		Run (0.1f);
		// Only the opened level and the first objective are active at start.
		Assert.False (gm.levels [1].gameObject.activeSelf || t1.gameObject.activeSelf);
		Missile ().SendMessage ("OnCollisionEnter", new Collision (lv.objectives [0].GetComponent<Collider> (), Vector3.zero));
		Run (0.1f);
		// The missile hit destroys T0 and brings up T1 with its ring.
		Assert.True (lv.objectives [0] == null && t1.gameObject.activeSelf);
		robot.SendMessage ("OnTriggerEnter", ring);
		Run (0.4f);
		// The win screen appears between 0.4 s and 0.6 s after the ring is taken.
		Assert.False (win.activeSelf);
		Run (0.2f);
		Assert.True (win.activeSelf);
		Assert.Equal (50, PlayerPrefs.GetInt ("USPRS2_Reward"));
		// The stored fraction for level 0 is small enough that the menu later shows the third
		// star.
		Assert.Equal (0.0068f, PlayerPrefs.GetFloat ("USPRS2_LevelStarReward0"), 0.0001f);
		Assert.Equal (1, PlayerPrefs.GetInt ("USPRS2_UnlockedLevels"));

		var menu = Add<USPRS_MainMenu> ("Menu");
		menu.gameObject.AddComponent<AudioSource> ();
		menu._audioClip = new [] { new AudioClip () };
		menu.levelPages = Obj ("Pages").transform;
		Obj ("Page", menu.levelPages);
		menu.mainMenuScreens = new [] { Obj ("Main"), Obj ("Levels"), Obj ("Loading") };
		menu.rewardTxt = Add<Text> ("Points");
		var show = Add<USPRS_MainMenuTransformation> ("Show");
		show.robotTransform = new [] { Add<Animator> ("Bot").transform };
		show.delayTransform = new [] { 1f };
		menu.roboTransformations = show.gameObject;
		var b0 = Add<Button> ("B0");
		for (int j = 0; j < 3; j++)
			Off ("Star", b0.transform);
		var b1 = Add<Button> ("B1");
		b1.interactable = false;
		menu.levelBtns = new [] { b0.gameObject, b1.gameObject };
		Run (0.1f);
		menu.EnableLevelSelectionScreen ();
		Assert.Equal ("POINTS: 50", menu.rewardTxt.text);
		// The stored unlock enables B1, and level 0's third star is active.
		Assert.True (b1.interactable && b0.transform.GetChild (2).gameObject.activeSelf);
	}

	[Fact]
	public void RobotAimsFiresAndLaunchesMissiles ()
	{
		var pc = robot.GetComponent<USPRS_PlayerController> ();
		robot.AddComponent<ThirdPersonUserControl> ();
		pc.handSwipeImg = Off ("Hint");
		pc.gunMesh = Off ("GunMesh");
		pc.crossHair = Off ("CrossHair");
		var fire = Add<ButtonHandler> ("Fire");
		var launch = Add<ButtonHandler> ("Launch");
		fire.Name = "FireBullets";
		launch.Name = "FireMissile";
		pc.fireButton = fire.gameObject;
		pc.missileButton = launch.gameObject;
		pc.muzzle = Add<ParticleSystem> ("Muzzle");
		pc.bullets = Add<ParticleSystem> ("Bullets");
		var gunAudio = pc.bullets.gameObject.AddComponent<AudioSource> ();
		pc.missile = Pre ("Missile");
		pc.bulletSpawnPoint = pc.playerUperBody = pc.playerUperArm = Obj ("Arm").transform;
		var look = cam.GetComponent<USPRS_SmoothMouseLook> ();
		// Frames run first so aim mode is entered from a settled scene.
		Run (2.1f);
		pc.ActivateShootingMode ();
		Assert.False (gm.cameraFollow.enabled);
		// Aim mode swaps the follow camera for mouse look and shows the hint, crosshair and
		// missile button.
		Assert.True (look.enabled && pc.handSwipeImg.activeSelf && pc.crossHair.activeSelf && pc.missileButton.activeSelf);
		Press ("FireMissile");
		Press ("FireBullets");
		CrossPlatformInputManager.SetAxis ("HorizontalSwipe", 10);
		Run (0.04f);
		Assert.True (pc.bullets.isPlaying && pc.muzzle.isPlaying);
		Assert.NotEmpty (gunAudio.played);
		// The shoulder point is at the origin: only the shake moves the camera off it.
		Assert.True (cam.position.sqrMagnitude > 0);
		Run (0.5f);
		CrossPlatformInputManager.SetAxis ("HorizontalSwipe", 0);
		Run (0.5f);
		// Half a second at swipe 10 turns the camera to between 20 and 90 degrees, and the robot's
		// yaw follows within 0.1.
		Assert.InRange (cam.eulerAngles.y, 20, 90);
		Assert.Equal (cam.eulerAngles.y, robot.transform.eulerAngles.y, 0.1f);
		Press ("FireMissile");
		Run (3);
		Assert.False (pc.handSwipeImg.activeSelf);
		// After this 3 s run one missile has spawned in all; the press right after adds a second
		// within 0.04 s.
		Assert.Equal (1, Count ("Missile"));
		Press ("FireMissile");
		Run (0.04f);
		Assert.Equal (2, Count ("Missile"));
		pc.ActivateShootingMode ();
		Run (0.04f);
		Assert.True (gm.cameraFollow.enabled);
		// Leaving aim mode restores the follow camera and stops the bullets.
		Assert.False (look.enabled || pc.crossHair.activeSelf || pc.missileButton.activeSelf || pc.bullets.isPlaying);
		// Aim mode while the follow camera lags behind a turn keeps the robot's facing.
		gm.cameraFollow.rotationDamping = 3;
		robot.transform.rotation = Quaternion.Euler (0, 150, 0);
		Run (0.4f);
		pc.ActivateShootingMode ();
		Run (1);
		Assert.Equal (150, robot.transform.eulerAngles.y, 0.1f);
	}

	[Fact]
	public void BulletsAndMissilesHitByTag ()
	{
		var gun = Add<ParticleSystem> ("Gun");
		var bs = gun.gameObject.AddComponent<USPRS_BulletScript> ();
		bs.damage = 10;
		bs.hitEffect = Add<ParticleSystem> ("Hit").transform;
		var soldier = Foe<USPRS_EnemyFireGrounded> ("Enemy");
		soldier.transform.position = new Vector3 (0, 0, 5);
		soldier.enemyHealth = 20;
		var jeep = Foe<USPRS_EnemyDamage> ("EnemyCar");
		jeep.enemyHealth = 10;
		var heli = Foe<USPRS_EnemyHeliShooter> ("EnemyTank");
		heli.heliHealth = 10;
		var dummy = Obj ("D", null, "DummyDestroy").AddComponent<Collider> ();
		Run (0.1f);
		// Each bullet hit does 10 damage; T0 and the 10-health helicopter die, and the 20-health
		// soldier drops to 10.
		foreach (Component c in new Component [] { lv.objectives [0], heli, soldier })
			gun.SendMessage ("OnParticleCollision", c.gameObject);
		foreach (Component c in new Component [] { jeep, dummy })
			Missile ().SendMessage ("OnCollisionEnter", new Collision (c.GetComponent<Collider> (), Vector3.up));
		Run (1);
		// Only the destroyed T0 counts as an objective.
		Assert.Equal (1, gm.objCount);
		Assert.True (lv.objectives [0] == null && heli == null && jeep == null && dummy == null);
		Assert.Equal (10, soldier.healthSlider.value);
		// The hit effect moves to the last target hit, the soldier at z 5.
		Assert.Equal (5, bs.hitEffect.position.z);
		Assert.True (bs.hitEffect.GetComponent<ParticleSystem> ().isPlaying);
		// Two missile hits, two collision effect clones.
		Assert.Equal (2, Count ("Fx"));
	}

	[Fact]
	public void EnemiesFireInRangeDieAndHurtThePlayer ()
	{
		var g = Foe<USPRS_EnemyFireGrounded> ("Enemy");
		g.transform.position = new Vector3 (0, 0, 20);
		var anim = g.gameObject.AddComponent<Animator> ();
		var audio = g.gameObject.AddComponent<AudioSource> ();
		g.bullet = Pre ("Bullet");
		g.bulletSpawnLocation = g.transform;
		g.fireRate = g.fireRateSound = 0.5f;
		g.gunSound = new AudioClip ();
		// Range 2500 covers the robot at the origin; both enemies are 20 away.
		g.maxRange = 2500;
		g.enemyHealth = 10;
		var h = Foe<USPRS_EnemyHeliShooter> ("EnemyTank");
		h.transform.position = new Vector3 (0, 0, -20);
		h.rocket = Pre ("Rocket");
		h.WeaponsPivot = new [] { h.transform.GetChild (0).gameObject };
		h.RocketReloadTime = 1;
		h.maxRange = 2500;
		Run (0.6f);
		// Within 0.6 s exactly one bullet and one rocket have spawned.
		Assert.Equal (1, Count ("Bullet") * Count ("Rocket"));
		Assert.True (anim.GetBool ("EnemyShoot"));
		Assert.Equal (new [] { g.gunSound }, audio.played);
		robot.transform.position = new Vector3 (0, 0, 80);
		Run (0.1f);
		// With the robot at z 80, the gunner stops shooting within 0.1 s.
		Assert.False (anim.GetBool ("EnemyShoot"));
		g.ReduceEnemyHealth (10);
		h.ReduceEnemyHeliHealth (50);
		// Each death spawns its blast at once, before any frame runs.
		Assert.Equal (2, Count ("Blast"));
		Assert.Contains ("EnemyDead", anim.triggers);
		Run (3);
		// Both dead enemies are destroyed within 3 s.
		Assert.True (g == null && h == null);

		var hit = robot.GetComponent<Collider> ();
		Shot<USPRS_EnemyBulletMover> ().SendMessage ("OnTriggerEnter", hit);
		Shot<USPRS_EnemyMissileMover> ().SendMessage ("OnCollisionEnter", new Collision (hit, Vector3.zero));
		Shot<USPRS_MoverBullet> ().SendMessage ("OnTriggerEnter", car.GetComponent<Collider> ());
		Run (0.1f);
		// The three shots together leave the player's slider at 70, including the one that hits
		// the car.
		Assert.Equal (70, gm.healthSlider.value);
	}

	[Fact]
	public void ParkedCarsLoadOntoTheTruck ()
	{
		// Both flags make parked vehicles load onto the truck, then bring in the next vehicle.
		lv.loadVehicle = lv.updateVehicle = true;
		var car2 = Off ("Ford");
		car2.tag = "Player";
		car2.AddComponent<Rigidbody> ();
		car2.AddComponent<RCC_CarControllerV3> ();
		lv.objVehicles = new [] { car.transform, car2.transform };
		// Spot A sits at x 5; the parked car ends up there.
		var a = Add<USPRS_CheckParkingSpot> ("A");
		a.transform.position = new Vector3 (5, 0, 0);
		var b = Add<USPRS_CheckParkingSpot> ("B");
		a.parkInDummy = b.parkInDummy = true;
		Run (0.1f);
		var body = car.GetComponent<Rigidbody> ();
		var c = car.GetComponent<Collider> ();
		a.SendMessage ("OnTriggerEnter", c);
		// The car turns kinematic between 1.9 s and 2.1 s after entering the spot.
		Run (1.9f);
		Assert.False (body.isKinematic);
		Run (0.2f);
		Assert.True (body.isKinematic);
		Assert.False (car.GetComponent<RCC_CarControllerV3> ().canControl);
		// The parked car loses control, becomes a child of the truck at x 5, and its arrow is
		// hidden.
		Assert.Same (gm.dummyTruck.transform, car.transform.parent);
		Assert.Equal (5, car.transform.position.x);
		Assert.False (car.GetComponent<USPRS_VehicleSoundController> ().directionalArrow.activeSelf);
		Run (0.6f);
		Assert.Equal (1, gm.objCount);
		Assert.True (gm.dummyTruck.activeSelf && car2.activeSelf);
		// 0.6 s later the objective counts, and the second car is shown and followed by the
		// camera.
		Assert.Same (car2.transform, gm.cameraFollow.target);
		b.SendMessage ("OnTriggerEnter", car2.AddComponent<Collider> ());
		Run (2.7f);
		Assert.True (car2.transform.parent == gm.dummyTruck.transform && car.transform.position.x == 5);
		// After the second car parks, the truck is hidden and the level is won.
		Assert.False (gm.dummyTruck.activeSelf);
		Assert.True (win.activeSelf);
	}

	[Fact]
	public void VehicleTriggers ()
	{
		var det = robot.GetComponent<USPRS_TriggerDetector> ();
		det.maxRange = 100;
		det.reduceThrottleTxt = Off ("Slow");
		var plane = Obj ("Plane");
		plane.AddComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 50);
		plane.AddComponent<AeroplaneController> ();
		plane.AddComponent<AudioSource> ();
		Obj ("Body", plane.transform);
		var pd = plane.AddComponent<USPRS_TriggerDetector> ();
		pd.blast = Pre ("Blast");
		pd.destroyedPlane = Pre ("Wreck");
		// The plane at speed 50 shows the slow-down text by 5.1 s; by 11.5 s it is hidden again.
		Run (5.1f);
		Assert.True (det.reduceThrottleTxt.activeSelf);
		Run (6.4f);
		Assert.False (det.reduceThrottleTxt.activeSelf);

		var door = Obj ("Door", null, "Door").AddComponent<Collider> ();
		var left = Add<Animator> ("Left", door.transform);
		Add<Animator> ("Right", door.transform);
		robot.SendMessage ("OnTriggerStay", door);
		robot.SendMessage ("OnTriggerStay", door);
		robot.SendMessage ("OnTriggerExit", door);
		// Two stays open the door once; leaving closes it.
		Assert.Equal (new [] { "OpenDoor", "CloseDoor" }, left.triggers);

		var zone = Obj ("Zone", null, "RobToGTR").AddComponent<Collider> ();
		car.SendMessage ("OnTriggerStay", zone);
		Assert.False (gm.robToGTRBtn.activeSelf);
		robot.SendMessage ("OnTriggerStay", zone);
		// A RobToGTR zone shows its button only for the robot and hides it on exit.
		Assert.True (gm.robToGTRBtn.activeSelf);
		robot.SendMessage ("OnTriggerExit", zone);
		Assert.False (gm.robToGTRBtn.activeSelf);
		zone.tag = "GTRToRob";
		car.SendMessage ("OnTriggerStay", zone);
		// The GTRToRob zone shows its button for the car.
		Assert.True (gm.gtrToRobBtn.activeSelf);

		plane.SendMessage ("OnCollisionEnter", new Collision (zone, Vector3.zero));
		// The crash spawns the blast before the wreck, then freezes the plane and hides its body.
		Assert.Equal (new [] { "Blast(Clone)", "Wreck(Clone)" }, Made.names);
		Assert.True (plane.GetComponent<Rigidbody> ().isKinematic);
		Assert.False (plane.GetComponent<AudioSource> ().enabled || plane.transform.GetChild (0).gameObject.activeSelf);
		Run (4.9f);
		Assert.False (lose.activeSelf);
		Run (0.2f);
		// The loss screen follows between 4.9 s and 5.1 s after the crash.
		Assert.True (lose.activeSelf);
	}

	[Fact]
	public void RobotTurnsIntoTheCarAndBack ()
	{
		car.SetActive (false);
		robot.transform.position = new Vector3 (3, 0, 0);
		gm.robToGTRBtn.SetActive (true);
		Run (0.1f);
		gm.StartTransformation (car);
		Assert.False (gm.robToGTRBtn.activeSelf);
		// Starting the change hides the button and triggers GTR on the robot's Animator.
		Assert.Equal (new [] { "GTR" }, robot.GetComponent<Animator> ().triggers);
		robot.SendMessage ("StopCarTransformation");
		Run (0.6f);
		Assert.False (robot.activeSelf);
		Assert.True (car.activeSelf);
		// The car appears where the robot stood, x 3, and becomes the active player and camera
		// target.
		Assert.Equal (3, car.transform.position.x);
		Assert.Same (car, gm.activePlayer);
		Assert.Same (car.transform, gm.cameraFollow.target);
		Assert.Equal (3, cam.position.x, 0.01f);
		gm.StartTransformation (robot);
		Assert.Equal (new [] { "Robot" }, car.GetComponent<Animator> ().triggers);
		car.SendMessage ("StopBikeTransformation");
		Run (4.1f);
		Assert.True (robot.activeSelf && !car.activeSelf);
		Assert.Same (robot, gm.activePlayer);
		// After changing back, the camera follows the robot's first grandchild.
		Assert.Same (robot.transform.GetChild (0).GetChild (0), gm.cameraFollow.target);
	}

	[Fact]
	public void CarSoundAndRunOver ()
	{
		lv.loadVehicle = true;
		var snd = car.GetComponent<USPRS_VehicleSoundController> ();
		snd.engineStartSound = new AudioClip ();
		car.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 20);
		var e = Foe<USPRS_EnemyFireGrounded> ("Enemy");
		var anim = e.gameObject.AddComponent<Animator> ();
		e.enemyHealth = 100;
		Run (0.1f);
		var audio = car.GetComponent<AudioSource> ();
		Assert.Equal (new [] { snd.engineStartSound }, audio.played);
		// At speed 20 of 40 the pitch is 1.2, as worked out in Scene.
		Assert.Equal (1.2f, audio.pitch, 0.001f);
		car.SendMessage ("OnCollisionEnter", new Collision (e.GetComponent<Collider> (), Vector3.zero));
		Assert.Equal (new [] { "HitByCar" }, anim.triggers);
		// A car hit at speed 20 triggers HitByCar and takes the enemy from 100 to 28.
		Assert.Equal (28, e.healthSlider.value, 0.01f);
		gm.GameLoseDelay ();
		Run (2.1f);
		// Within 2.1 s of the loss the engine audio is disabled.
		Assert.False (audio.enabled);
	}

	[Fact]
	public void SmallTriggersAndShipParking ()
	{
		var ship = Obj ("Ship", null, "Player");
		var shipCollider = ship.AddComponent<Collider> ();
		var drive = ship.AddComponent<USPRS_ShipMovement> ();
		ship.AddComponent<USPRS_Destroy> ();
		lv.objVehicles = new [] { ship.transform };
		lv.loadVehicle = true;
		// Three objectives, so two completions leave the level unwon.
		lv.objectives = new [] { lv.objectives [0], t1, Obj ("T2").transform };
		var spot = Add<USPRS_CheckParkingSpot> ("Spot");
		var enter = Add<USPRS_EnterCar> ("Enter");
		var rings = Add<USPRS_DestroyRingsChallenge> ("Rings");
		CrossPlatformInputManager.SetAxis ("Vertical", 1);
		Run (0.1f);
		var foot = robot.GetComponent<Collider> ();
		enter.SendMessage ("OnTriggerEnter", foot);
		// Entering twice counts once, and the rock crash sets up the loss checked below.
		enter.SendMessage ("OnTriggerEnter", foot);
		ship.SendMessage ("OnCollisionEnter", new Collision (Obj ("Rock", null, "Destroy").AddComponent<Collider> (), Vector3.zero));
		spot.SendMessage ("OnTriggerEnter", shipCollider);
		Run (0.2f);
		// Parking the ship completes the first objective.
		Assert.Equal (1, gm.objCount);
		rings.SendMessage ("OnTriggerEnter", ring);
		Run (0.7f);
		Assert.True (ring == null);
		// Taking the ring destroys it and completes the second objective.
		Assert.Equal (2, gm.objCount);
		Run (1.3f);
		Assert.True (lose.activeSelf);
		Assert.False (drive.enabled);
		float z = ship.transform.position.z;
		// When the loss screen shows, the ship's drive is off and it has moved 20 to 22 forward.
		Assert.InRange (z, 20, 22);
		Run (1);
		// Stopped: another second leaves its position and the count unchanged.
		Assert.Equal (z, ship.transform.position.z);
		Assert.Equal (2, gm.objCount);
	}

	[Fact]
	public void LossComesLateAndNeverAfterAWin ()
	{
		gm.playerHealth = 20;
		Run (0.1f);
		gm.ReducePlayerHealth (20);
		// Health at zero shows the loss screen between 1.9 s and 2.1 s later.
		Run (1.9f);
		Assert.False (lose.activeSelf);
		Run (0.2f);
		Assert.True (lose.activeSelf);
		gm.updateObjective ();
		gm.updateObjective ();
		// Objectives finished after a loss never show the win screen.
		Assert.False (win.activeSelf);

		PlayerLoop.Reset ("USPRS_GamePlay");
		Scene (0, 0);
		Run (0.1f);
		gm.GameLoseDelay ();
		gm.updateObjective ();
		gm.updateObjective ();
		Run (3);
		// A win before the pending loss fires shows the win screen and blocks the loss.
		Assert.True (win.activeSelf);
		Assert.False (lose.activeSelf);
	}

	[Fact]
	public void WinUnlocksFromTheTopLevelNotPastTheLast ()
	{
		foreach (int level in new [] { 0, 1 }) {
			PlayerLoop.Reset ("USPRS_GamePlay");
			// One unlocked level in both passes: level 0 raises nothing past 1, and level 1 is the
			// last.
			Scene (level, 1);
			PlayerPrefs.SetInt ("USPRS2_Reward", 5);
			Run (0.1f);
			for (int i = 0; i < 3; i++)
				gm.updateObjective ();
			Assert.True (win.activeSelf);
			// 5 stored plus 50 points.
			Assert.Equal (55, PlayerPrefs.GetInt ("USPRS2_Reward"));
			Assert.Equal (1, PlayerPrefs.GetInt ("USPRS2_UnlockedLevels"));
		}
	}

	[Fact]
	public void RingsAdvanceOnceWhenNoneIsLeft ()
	{
		// The ring holder comes first, and T0 second.
		lv.objectives = new [] { t1, lv.objectives [0] };
		var b = Ring ();
		var c = Ring ();
		Run (0.1f);
		robot.SendMessage ("OnTriggerEnter", ring);
		Run (1);
		// One of three rings taken; the objective waits.
		Assert.Equal (0, gm.objCount);
		robot.SendMessage ("OnTriggerEnter", b);
		robot.SendMessage ("OnTriggerEnter", c);
		Run (1);
		Assert.Equal (1, gm.objCount);
		// The last two rings advance the count only once, and T0 is still left, so there is no
		// win.
		Assert.False (win.activeSelf);
	}
}
