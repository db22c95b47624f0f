using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Helicopter enemy. Child 0 aims at the active player each physics step, and a rocket leaves
/// WeaponsPivot[0] at most every RocketReloadTime seconds while in range.
/// </summary>
public class USPRS_EnemyHeliShooter : MonoBehaviour
{
    public GameObject rocket;                                                   //Prefab of the rocket.
    public float RocketReloadTime;                                              //Bullet reload time.
    public GameObject[] WeaponsPivot;                                           //Point that rocket spawns from.

    [HideInInspector]
    public Transform target;
    private Transform pivot;                                                    //The private Transform named "pivot".
    private GameObject _heli;                                                   //Private gameobject for helicopter.
    private bool _rightRocketSide = true;                                       //Returns true or false depending on which side is firing.
    public float heliHealth = 50f;                                              //Float number of helicopter health.

    private Vector3 playerPos;
    private bool dead;
    private float _curRocketReload;
    private bool isInRange;

    public float maxRange;

    public GameObject mainCanvas;

    public Slider healthSlider;

    public GameObject blast;
    public bool useBlastOnDeath;

    void Awake()
    {

    }

    void FixedUpdate()
    {
        // An active player must exist at every physics step.
        target = USPRS_GameManager.instance.activePlayer.transform;


        //look towards player, rotate on x axis, y axis fixed but z wil not be fixed and rotate heli turret left or right
        transform.GetChild(0).LookAt(target);
        
        //look towards player, rotate on x axis, y axis fixed
        mainCanvas.transform.LookAt(target);

        // This is written in FixedUpdate but read in Update, so the range check can trail by one
        // physics step.
        playerPos = target.position - transform.position;
    }

    void Update()
    {
        if (_curRocketReload > 0)                                              //If the current rocket reload is greater than zero...
        {
            _curRocketReload -= Time.deltaTime;                                //Set the current rocket reload to the current rocket reload minus the time taken to render each frame.
        }

        // Squared distance: a reach of 100 units needs maxRange 10000.
        if (playerPos.sqrMagnitude < maxRange)
        {
            isInRange = true;
        }
        else
        {
            isInRange = false;
        }

        if (isInRange && !dead)
        {
            FireMissile();
        }
    }

    void FireMissile()                                                          //"FireMissile" function.
    {                                                                           //Start a new block of code.
        // The reload restarts even when the ray hits nothing, so a miss still waits a full
        // RocketReloadTime.
        if (_curRocketReload <= 0)
        {

            pivot = WeaponsPivot[0].transform;

            //raycast enemy heli shooter missile if require
            RaycastHit hit;

            if (Physics.Raycast(pivot.position, pivot.forward, out hit))
            {
                // The rocket waits 0.018 s per unit to the hit point: 100 units gives 1.8 s.
                StartCoroutine(RocketFlight(hit.point, hit.collider.gameObject, Vector3.Distance(pivot.position, hit.point) * 0.018f));
            }


            _curRocketReload = RocketReloadTime;                                   //Set the current rocket reload to the rocket reload.
        }
    }
    IEnumerator RocketFlight(Vector3 point, GameObject target, float time)
    {
        yield return new WaitForSeconds(time);
        // The rocket uses the pivot's pose when the wait ends, not when the ray was cast.
        Instantiate(rocket, WeaponsPivot[0].transform.position, WeaponsPivot[0].transform.rotation);
    }

    public void ReduceEnemyHeliHealth(float damage)
    {
        heliHealth -= damage;
        healthSlider.value = heliHealth;

        // Health is clamped to zero only after the slider has been updated.
        if (heliHealth <= 0 && !dead)
        {
            dead = true;
            heliHealth = 0;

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
