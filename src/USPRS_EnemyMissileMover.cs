/*
 * Enemy missile launched by one impulse along its forward axis; on a solid or trigger contact it
 * damages the player when the tag is Player or CharPlayer, spawns an optional effect, then
 * destroys itself.
 */
using UnityEngine;

public class USPRS_EnemyMissileMover : MonoBehaviour
{
    public int Lifetime;
    public GameObject collisionEffect;
    public float Speed = 80f;

    public float damage = 10f;

    private void Start()
    {
        Destroy(gameObject, Lifetime);
        GetComponent<Rigidbody>().AddForce(transform.forward * Speed, ForceMode.Impulse);
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.transform.CompareTag("Player"))
        {
            USPRS_GameManager.instance.ReducePlayerHealth(damage);
        }

        if (other.transform.CompareTag("CharPlayer"))
        {
            USPRS_GameManager.instance.ReducePlayerHealth(damage);
        }

        if(collisionEffect)
        {
            // The effect appears at the first contact point and is removed after two seconds.
            GameObject collCopy = Instantiate(collisionEffect, other.contacts[0].point, transform.rotation);
            Destroy(collCopy, 2f);
        }

        Destroy(gameObject);
    }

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

        if (collisionEffect)
        {
            // Trigger contacts have no contact points, so the effect spawns at the missile's own
            // position.
            GameObject collCopy = Instantiate(collisionEffect, transform.position, transform.rotation);
            Destroy(collCopy, 2f);
        }

        Destroy(gameObject);
    }



}
