/*
 * Aims child 0 and its health canvas at the active player every physics step. While alive and
 * within range, it launches a rocket from the first weapon pivot once per reload period, after a
 * delay based on raycast distance. ReduceEnemyHeliHealth runs the death sequence once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PRT2_EnemyHeliShooter : MonoBehaviour {

	public GameObject rocket;
	public float RocketReloadTime;
	public GameObject[] WeaponsPivot;

	/// <summary>
	/// Squared range, compared with playerPos.sqrMagnitude: 400 means 20 units.
	/// </summary>
	public float maxRange;
	[HideInInspector]
	public Transform target;
	Transform pivot;
	GameObject _heli;

	Vector3 playerPos;

	bool dead = false;

	private float _curRocketReload = 0f;
	private bool _rightRocketSide = true;

	private bool isInRange;

	// health and healthbar related varibales
	public GameObject mainCanvas;
	public Slider healthSlider;
	public float heliHealth = 50f;

	public GameObject blast;
	public bool useBlastOnDeath;

	void Awake () {
		
	}

	void FixedUpdate () {
		target = PRT2_GameManager.instance.activePlayer.transform;
		transform.GetChild (0).LookAt(target);
		mainCanvas.transform.LookAt (target);
		playerPos = (target.position - transform.position);
	}

	void Update () {
		if (_curRocketReload > 0f)
			_curRocketReload -= Time.deltaTime;

		// playerPos comes from the latest FixedUpdate, so this reading can lag by up to one
		// physics step.
		if (playerPos.sqrMagnitude < maxRange) {
			isInRange = true;
		} else {
			isInRange = false;
		}

		if (isInRange && !dead) {
			FireMissile ();
		}
	}

	void FireMissile () {

		if (_curRocketReload <= 0f) {
			pivot = WeaponsPivot [0].transform;
			RaycastHit hitBullet;
			if (Physics.Raycast (pivot.position, pivot.forward, out hitBullet)) {
				// The delay is 0.018 seconds per unit of hit distance: a hit 100 units away spawns
				// the rocket 1.8 seconds later.
				StartCoroutine (RocketFlight (hitBullet.point, hitBullet.collider.gameObject, Vector3.Distance (pivot.position, hitBullet.point)*0.018f));
			}
			// The reload restarts whether or not the ray hit, so a miss still costs a full
			// RocketReloadTime.
			_curRocketReload = RocketReloadTime;
		}

	}

	IEnumerator RocketFlight (Vector3 point, GameObject target, float time) {
		yield return new WaitForSeconds (time);
		Instantiate (rocket, WeaponsPivot [0].transform.position, WeaponsPivot [0].transform.rotation);
	}

	public void ReduceEnemyHeliHealth (float damage) {
		heliHealth -= damage;
		healthSlider.value = heliHealth;
		if (heliHealth <= 0 && !dead) {
			dead = true;
			heliHealth = 0;

			mainCanvas.SetActive (false);

			if (useBlastOnDeath) {
				GameObject effect = Instantiate (blast, transform.position, transform.rotation);
				Destroy (effect, 2f);
			}

			// do miniMap related stuff
			GetComponent<bl_MiniMapItem> ().HideItem ();
			PRT2_GameManager.instance.WaitUpdateSubObj ();

			Destroy (gameObject, 0.5f);
		}
	}

}
