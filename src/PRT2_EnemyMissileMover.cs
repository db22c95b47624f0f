/*
 * Rocket launched by one forward impulse. It damages the player on a Player or CharPlayer hit,
 * spawns an optional 2-second effect and destroys itself on any solid collision or trigger
 * contact, or after Lifetime seconds.
 */
using UnityEngine;

public class PRT2_EnemyMissileMover : MonoBehaviour
{

	public int Lifetime;
	public GameObject collisionEffect;

	public float Speed = 80f;
	public float damage = 10f;

	void Start ()
	{
		Destroy (gameObject, Lifetime);
		GetComponent<Rigidbody> ().AddForce (transform.forward * Speed, ForceMode.Impulse);
	}

	void OnCollisionEnter (Collision other)
	{
		if (other.transform.CompareTag ("Player"))
		{
			PRT2_GameManager.instance.ReducePlayerHealth (damage);
		}

		if (other.transform.CompareTag ("CharPlayer"))
		{
			PRT2_GameManager.instance.ReducePlayerHealth (damage);
		}
		if (collisionEffect)
		{
			// Solid collisions supply contact points, so the effect is placed where the bodies
			// touched.
			GameObject effect = Instantiate (collisionEffect, other.contacts [0].point, transform.rotation);
			Destroy (effect, 2f);
		}

		Destroy (gameObject);
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.transform.CompareTag ("Player"))
		{
			PRT2_GameManager.instance.ReducePlayerHealth (damage);
		} else if (other.transform.CompareTag ("CharPlayer"))
		{
			PRT2_GameManager.instance.ReducePlayerHealth (damage);
		}

		if (collisionEffect)
		{
			// Trigger contacts give no contact point, so the missile's own position is used.
			GameObject effect = Instantiate (collisionEffect, transform.position, transform.rotation);
			Destroy (effect, 2f);
		}
		Destroy (gameObject);
	}
}
