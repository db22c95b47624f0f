/*
 * Enemy bullet pushed forward once by an impulse of Speed; contact costs the player damage health
 * and destroys the bullet.
 */
using UnityEngine;

public class USPRS_EnemyBulletMover : MonoBehaviour
{
    public int Lifetime;
    public float Speed = 80f;

    public float damage = 10f;

    private void Start()
    {
        // Lifetime is whole seconds, so a bullet that hits nothing still expires.
        Destroy(gameObject, Lifetime);
        GetComponent<Rigidbody>().AddForce(transform.forward * Speed, ForceMode.Impulse);
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("CharPlayer"))
        {
            USPRS_GameManager.instance.ReducePlayerHealth(damage);
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Unlike the solid contact, trigger contacts also count the Player tag.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.transform.CompareTag("Player"))
        {
            USPRS_GameManager.instance.ReducePlayerHealth(damage);
        }
        else if (other.transform.CompareTag("CharPlayer"))
        {
            USPRS_GameManager.instance.ReducePlayerHealth(damage);
        }

        Destroy(gameObject);
    }
}
