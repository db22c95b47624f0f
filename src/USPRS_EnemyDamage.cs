/*
 * Health holder for enemies hit as EnemyCar: each hit lowers health and its slider, and the first
 * drop to zero or below runs death once.
 */
using UnityEngine.UI;
using UnityEngine;

public class USPRS_EnemyDamage : MonoBehaviour
{
    public float enemyHealth;
    public GameObject mainCanvas;

    public Slider healthSlider;

    public GameObject blast;
    public bool useBlastOnDeath;

    private bool dead;

    public void ReduceEnemyHealth(float damage)
    {
        enemyHealth -= damage;
        healthSlider.value = enemyHealth;
        // The dead flag keeps later hits from repeating the blast, minimap hiding and destroy.
        if (enemyHealth <= 0 && !dead)
        {
            dead = true;
            enemyHealth = 0;
            mainCanvas.SetActive(false);
            if (useBlastOnDeath == true)
            {
                var hit = Instantiate(blast, transform.position, transform.rotation);
                Destroy(hit, 2f);
            }
            GetComponent<bl_MiniMapItem>().HideItem();
            Destroy(gameObject, 0.5f);    
        }
    }
}
