/*
 * Launches a projectile with one forward impulse, damages the player through the game manager on a
 * Player or CharPlayer trigger, and destroys itself on any trigger or after Lifetime seconds.
 */
using UnityEngine;

public class EnemyBulletMover : MonoBehaviour {

	public int Lifetime;
	public float Speed = 80f;
	public float damage = 10f;

	void Start(){
		Destroy (gameObject, Lifetime);
		GetComponent<Rigidbody> ().AddForce(transform.forward * Speed, ForceMode.Impulse);
	}

	void OnTriggerEnter(Collider other) {
		if (other.transform.CompareTag ("Player")) {
			PRT2_GameManager.instance.ReducePlayerHealth (damage);
		} else if (other.transform.CompareTag ("CharPlayer")) {
			PRT2_GameManager.instance.ReducePlayerHealth (damage);
		}

		Destroy (gameObject);
	}

}
