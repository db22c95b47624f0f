using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Ground enemy that aims at the active player and fires at it while in range. It shows its own
/// health bar and runs its death sequence.
/// </summary>
public class USPRS_EnemyFireGrounded : MonoBehaviour
{
    public GameObject bullet;

    public Transform bulletSpawnLocation;

    private bool startFire;

    public float fireRate;
    private float nextFireTime;

    public float fireRateSound;
    private float nextFireTimeSound;
    private AudioSource audioSource;
    public AudioClip gunSound;

    /// <summary>
    /// This is compared with the squared distance, so a reach of 50 units needs maxRange 2500.
    /// </summary>
    public float maxRange;

    private Animator anime;
    private Transform target;
    private Vector3 playerPos;
    private bool isInRange;

    public float enemyHealth;
    public GameObject mainCanvas;

    public Slider healthSlider;
    public float destroyEnemyAfterDeathIn = 3;

    public bool lockToYaxis = true;
    private bool dead;

    public GameObject blast;
    public bool useBlastOnDeath;

    private bool triggerAnime = true;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        anime = GetComponent<Animator>();
    }

    void Update()
    {
        //player always active at start and later selected
        if (USPRS_GameManager.instance.activePlayer)
        {
            // If there is no active player, target keeps its value from the previous frame.
            target = USPRS_GameManager.instance.activePlayer.transform;
        }


        #region Game End Stop Enemy Fire
        //stop enemy fire on game end
        if (USPRS_GameManager.instance.gameOver)
        {
            // StopAnimation also re-arms triggerAnime, so shooting restarts its animation if play
            // resumes.
            StopAnimation();
            return;
        }
        #endregion


        //look towards player, rotate on x axis, y axis fixed
        mainCanvas.transform.LookAt(target);

        //calc player distance to enemy
        playerPos = target.position - transform.position;

        // Squared distance avoids a square root. See maxRange for the units.
        if (playerPos.sqrMagnitude < maxRange)
        {
            isInRange = true;
        }
        else
        {
            isInRange = false;
        }


        #region Animation
      //  if target distance go outside the enemy fire range
        //stop animation
        if (!isInRange)
        {
            StopAnimation();
        }
        #endregion


        //if enemy is dead return so no fire animation, fire sound or fire spawnn
        if (isInRange == false || dead == true)
            return;


    
        transform.LookAt(target);

        //y axis of enemy will be as enemy and rotate only on x axis
        if (lockToYaxis)
        {
            // Keeps only the yaw so the body stays upright instead of tilting toward the player's
            // height.
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
        }

        #region Fire Bullet
        // nextFireTime becomes now plus fireRate, and the check adds fireRate again. Shots are
        // therefore about two fireRate apart: with fireRate 0.5, roughly one shot per second.
        if (Time.time > nextFireTime + fireRate)
        {
            nextFireTime = Time.time;
            // Instantiate spawns a prefab we create
            Instantiate(bullet, bulletSpawnLocation.position, bulletSpawnLocation.rotation);

            nextFireTime += fireRate;
        }
        #endregion

        #region Fire Sound
        //fire with some rate and play fire sound on each fire
        if (Time.time > nextFireTimeSound + fireRateSound)
        {
            // Same timing as firing: with fireRateSound 0.5, roughly one sound per second.
            nextFireTimeSound = Time.time;

            if (audioSource)
            {
                audioSource.PlayOneShot(gunSound);
            }

            nextFireTimeSound += fireRateSound;
        }
        #endregion

        #region Animation
        //trigger fire animation on enemy
        if (triggerAnime)
        {
            // The animation starts once per in-range stretch; StopAnimation sets triggerAnime
            // again.
            triggerAnime = false;
            StartAnimation();
        }
        #endregion
    }

    public void ReduceEnemyHealth(float damage)
    {
        enemyHealth -= damage;
        healthSlider.value = enemyHealth;

        // dead makes the death steps run only once, even if more damage arrives.
        if (enemyHealth <= 0 && !dead)
        {
            dead = true;

            if (anime)
            {
                anime.SetTrigger("EnemyDead");
            }
           

            //hide canvas after enemy dead
            mainCanvas.SetActive(false);
            

            //disable collider so player rocket cant hit enemy
            if (GetComponent<CapsuleCollider>())
            {
                // Only one collider is disabled: the capsule if present, otherwise the box.
                GetComponent<CapsuleCollider>().enabled = false;
            }
            else if (GetComponent<BoxCollider>())
            {
                GetComponent<BoxCollider>().enabled = false;
            }

            // Detached so it stops following its parent and is not removed with it before the
            // delay ends.
            transform.parent = null;

            //hide enemy in radar map
            GetComponent<bl_MiniMapItem>().HideItem();

            if (useBlastOnDeath)
            {
                var hit = Instantiate(blast, transform.position, transform.rotation);
                Destroy(hit, 2f);
            }

            // The delay leaves time for the EnemyDead animation and the blast.
            Destroy(gameObject, destroyEnemyAfterDeathIn);
        }
    }


    void StartAnimation()
    {
        startFire = true;

        if (anime)
        {
            anime.SetBool("EnemyShoot", true);
        }
    }

    void StopAnimation()
    {
        startFire = false;

        if (anime)
        {
            anime.SetBool("EnemyShoot", false);
        }

        triggerAnime = true;
    }

}
