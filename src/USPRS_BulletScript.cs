using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Particle gun. Each particle collision can advance an objective or damage an enemy by tag, and
/// moves one shared hit effect.
/// </summary>
public class USPRS_BulletScript : MonoBehaviour {
    public float damage;
    public Transform hitEffect;
    private ParticleSystem part;
    List<ParticleCollisionEvent> collisionEvents;

    // Use this for initialization
    void Start ()
    {
        part = GetComponent<ParticleSystem>();
        collisionEvents = new List<ParticleCollisionEvent>();
    }

    void OnParticleCollision(GameObject other)
    {
        //fire on one with loop but for multiple gun hit effects
        part.GetCollisionEvents(other, collisionEvents);
        
        #region Shoot Target
        //shoot target such as green balls to destroy for score/rating system of objectives
        if (other.CompareTag("ShootTarget"))
        {
            // Order kept: updateOnce is set before updateObjective runs.
            USPRS_GameManager.instance.updateOnce = true;

            USPRS_GameManager.instance.updateObjective();

           

            Destroy(other.gameObject);
        }
        #endregion

        #region Damage Enemy and reduce health
        //damage enemy and reduce health
        if (other.CompareTag("Enemy"))
        {
            // Each tag requires a component: Enemy needs USPRS_EnemyFireGrounded, EnemyCar
            // needs USPRS_EnemyDamage, and EnemyTank needs USPRS_EnemyHeliShooter.
            other.GetComponent<USPRS_EnemyFireGrounded>().ReduceEnemyHealth(damage);
        }
        //damage enemy and reduce health
        else if (other.CompareTag("EnemyCar"))
        {
           other.GetComponent<USPRS_EnemyDamage>().ReduceEnemyHealth(damage);
        }
        //damage Heli enemy and reduce health
        else if (other.transform.CompareTag("EnemyTank"))
        {
           // damage enemy and reduce health
            other.GetComponent<USPRS_EnemyHeliShooter>().ReduceEnemyHeliHealth(damage);
        }
        #endregion

        #region Hit Effect
        //show hit effects when missile hit someting
        if (hitEffect)
        {
            //at which position collision event intersect with given other game object
            hitEffect.position = collisionEvents[0].intersection;

            // Only the first intersection is used, and the single effect instance is moved and
            // replayed.
            hitEffect.GetComponent<ParticleSystem>().Play();
        }
        #endregion
    }
}
