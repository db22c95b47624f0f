/*
 * Holds an enemy's health, mirrored on a slider; the first hit that takes it to zero or below
 * hides the health canvas, optionally spawns a blast, hides the minimap item, calls
 * WaitUpdateSubObj and destroys the enemy 0.5 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class PRT2_EnemyDamage : MonoBehaviour {

	public float enemyHealth;
	public GameObject mainCanvas;
	public Slider healthSlider;

	public GameObject blast;
	public bool useBlastOnDeath;

	bool dead;

	public void ReduceEnemyHealth (float damage) {

		enemyHealth -= damage;
		healthSlider.value = enemyHealth;

		// dead makes this run once, though hits during the destroy delay still lower health and
		// the slider.
		if (enemyHealth <= 0 && !dead) {
			dead = true;
			enemyHealth = 0;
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
