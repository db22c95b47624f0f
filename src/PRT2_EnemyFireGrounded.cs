/*
 * Each frame it takes the game manager's active player as target. While that player is within
 * range and this enemy is alive, it turns to face them and spawns bullets and gun sounds on
 * separate timers. It also starts its shoot animation once per range entry. Leaving range or the
 * game ending stops the animation and re-arms that start. ReduceEnemyHealth lowers health and runs
 * a one-time death sequence.
 */
using UnityEngine;
using UnityEngine.UI;

public class PRT2_EnemyFireGrounded : MonoBehaviour {

	public GameObject bullet;
	public Transform bulletSpawnLocation;

	public float fireRate;
	public float fireRateSound;
	public AudioClip gunSound;

	/// <summary>
	/// Compared with the squared distance, so this is a squared range: 2500 means 50 units.
	/// </summary>
	public float maxRange;

	private bool startFire;

	private float nextFireTime; 
	private float nextFireTimeSound;

	private AudioSource audioSource;
	private Animator anime;

	private Transform target;

	private Vector3 playerPos;

	private bool isInRange;
	private bool dead;

	public float enemyHealth;
	public GameObject mainCanvas;
	public Slider healthSlider;

	public GameObject blast;
	public bool useBlastOnDeath;

	public float destroyEnemyAfterDeathIn = 3f;
	public bool lockToYaxis = true;

	/// <summary>
	/// StopAnimation sets this back to true, so StartAnimation runs again the next time the player
	/// is in range.
	/// </summary>
	private bool triggerAnime = true;

	void Start () {
		audioSource = GetComponent<AudioSource> ();
		anime = GetComponent<Animator> ();
	}

	void Update () {

		if (PRT2_GameManager.instance.activePlayer) {
			target = PRT2_GameManager.instance.activePlayer.transform;
		}

		if (PRT2_GameManager.instance.gameOver == true) {
			StopAnimation ();
			return;
		}

		mainCanvas.transform.LookAt (target);

		playerPos = (target.position - transform.position);

		if (playerPos.sqrMagnitude < maxRange) {
			isInRange = true;
		} else {
			isInRange = false;
		}

		if (!isInRange) {
			StopAnimation ();
		}

		if (!isInRange || dead)
			return;

		transform.LookAt (target);

		if (lockToYaxis) {
			transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
		}

		// Fires when time passes nextFireTime + fireRate, then sets nextFireTime to now +
		// fireRate: with fireRate 1 and a shot at t=5, nextFireTime becomes 6 and the next shot
		// waits until t passes 7.
		if (Time.time > nextFireTime + fireRate) {
			nextFireTime = Time.time;
			Instantiate (bullet, bulletSpawnLocation.position, bulletSpawnLocation.rotation);
			nextFireTime += fireRate;
		}

		// Sound runs on its own timer with the same scheme, so the gun sound cadence can differ
		// from the bullet rate.
		if (Time.time > nextFireTimeSound + fireRateSound) {
			nextFireTimeSound = Time.time;

			if (audioSource) {
				audioSource.PlayOneShot (gunSound);
			}

			nextFireTimeSound += fireRateSound;
		}

		if (triggerAnime) {
			triggerAnime = false;
			StartAnimation ();
		}

	}

	public void ReduceEnemyHealth (float damage) {

		enemyHealth -= damage;
		healthSlider.value = enemyHealth;

		if (enemyHealth <= 0 && !dead) {
			dead = true;

			if (anime) {
				anime.SetTrigger ("EnemyDead");
			}

			mainCanvas.SetActive (false);

			// Only one collider is disabled: the capsule if present, otherwise the box.
			if (GetComponent<CapsuleCollider> ()) {
				GetComponent<CapsuleCollider> ().enabled = false;
			} else if (GetComponent<BoxCollider> ()) {
				GetComponent<BoxCollider> ().enabled = false;
			}

			transform.parent = null;

			Debug.Log ("here");

			GetComponent<bl_MiniMapItem> ().enabled = false;
			GetComponent<bl_MiniMapItem> ().DestroyItem (true);

			PRT2_GameManager.instance.WaitUpdateSubObj ();

			if (useBlastOnDeath) {
				GameObject effect = Instantiate (blast, transform.position, transform.rotation);
				Destroy (effect, 2f);
			}

			Destroy (gameObject, destroyEnemyAfterDeathIn);
		}

	}

	void StartAnimation () {

		startFire = true;

		if (anime) {
			anime.SetBool ("EnemyShoot", true);
		}

	}

	void StopAnimation () {

		startFire = false;

		if (anime) {
			anime.SetBool ("EnemyShoot", false);
		}

		triggerAnime = true;

	}

}
