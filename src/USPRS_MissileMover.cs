/*
 * Player missile launched by one impulse along its forward axis; on its first solid contact it
 * applies damage through the health method matching the hit's tag, removes DummyDestroy and
 * ShootTarget objects, and then destroys itself. ShootTarget hits also tell the game manager to
 * update objectives. An optional impact effect is spawned for every hit except ShootTarget.
 */
using UnityEngine;
using UnityEngine.UI;

public class USPRS_MissileMover : MonoBehaviour
{
    public int Lifetime;
    public GameObject collisionEffect;
    public float Speed = 80f;
    
    public float damage = 10f;

    private void Start()
    {
        // Destroy is scheduled before launching, so a missile that hits nothing is removed after
        // Lifetime seconds.
        Destroy(gameObject, Lifetime);
        GetComponent<Rigidbody>().AddForce(transform.forward * Speed, ForceMode.Impulse);
    }

    void OnCollisionEnter(Collision other)
    {
     
            #region Reduce Enemy Tank Health
            // Each tag requires a component: EnemyTank needs USPRS_EnemyHeliShooter, EnemyCar
            // needs USPRS_EnemyDamage, and Enemy needs USPRS_EnemyFireGrounded.
            if (other.transform.CompareTag("EnemyTank"))
            {
                other.transform.GetComponent<USPRS_EnemyHeliShooter>().ReduceEnemyHeliHealth(damage);

            }
        #endregion Reduce Enemy Tank Health

        #region Reduce Enemy Car Health
        else if (other.transform.CompareTag("EnemyCar"))
            {
                other.transform.GetComponent<USPRS_EnemyDamage>().ReduceEnemyHealth(damage);

            }
            #endregion Reduce Enemy Car Health

            #region Reduce Enemy Health
            else if (other.transform.CompareTag("Enemy"))
            {
                other.transform.GetComponent<USPRS_EnemyFireGrounded>().ReduceEnemyHealth(damage);
            }

            //destroy dummy when player missile hit
            else if (other.gameObject.tag == "DummyDestroy")
            {
                // Only DummyDestroy objects are removed outright; enemies keep their object and
                // lose damage health.
                Destroy(other.gameObject);
            }
            #endregion Reduce Enemy Health

            #region Shoot Target
            //shoot target such as green balls to destroy for score/rating system of objectives
            if (other.transform.CompareTag("ShootTarget"))
        {
            USPRS_GameManager.instance.updateOnce = true;

            USPRS_GameManager.instance.updateObjective();

            Destroy(other.gameObject);
        }
            #endregion Shoot Target


            //Collision Effects
            if (collisionEffect)
        {
            //wont destroy shootTarget
            if (other.transform.tag != "ShootTarget")
            {
                // The effect lasts two seconds at the first contact point.
                GameObject collCopy = Instantiate(collisionEffect, other.contacts[0].point, transform.rotation);
                Destroy(collCopy, 2f);
            }
        }
            #region Destroy Bullet
            // The missile is destroyed on every collision, whatever the tag.
            Destroy(gameObject);
        #endregion Destroy Bullet
    }


}
