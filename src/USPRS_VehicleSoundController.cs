/*
 * Drives a vehicle's engine audio: while the active player has RCC_CarControllerV3, the game
 * manager's carAudio flag enables the audio source and plays the start clip once, and each frame
 * the pitch follows the rigidbody's speed. It also damages Enemy-tagged objects it rams faster
 * than 10.
 */
using UnityEngine;

public class USPRS_VehicleSoundController : MonoBehaviour {
    public Rigidbody rb;

    public float minPitch;
    public float maxPitch;

    public float minVelocity;
    public float maxVelocity;

    private AudioSource myAudio;
    public AudioClip engineStartSound;
    private bool engineStart = true;
    public GameObject directionalArrow;

    void Start () {
        myAudio = GetComponent<AudioSource>();
        rb = GetComponent<Rigidbody>();

        directionalArrow.SetActive(true);
    }
    void Update()
    {
        //player not lock for spectator mode
        if (USPRS_GameManager.instance.activePlayer.GetComponent<RCC_CarControllerV3>())
        {
            if (USPRS_GameManager.instance.carAudio)
            {
                GetComponent<AudioSource>().enabled = true;
                //open to use audio clips plane engine start and car engine start
                if (engineStartSound != null && engineStart == true)
                {
                    engineStart = false;
                    myAudio.PlayOneShot(engineStartSound);
                }
            }
            else
            {
                GetComponent<AudioSource>().enabled = false;
            }
        }



        // Pitch maps speed linearly from the velocity range onto the pitch range without clamping;
        // with pitch 0.5 to 2 and velocity 0 to 30, a speed of 15 gives 0.5 + 15 * 1.5 / 30 =
        // 1.25.
        myAudio.pitch = minPitch + ((rb.velocity.magnitude - minVelocity) * (maxPitch - minPitch)) / (maxVelocity - minVelocity);
    }


    //kill car character if hit by car with speed greater then 10
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Enemy" && GetComponent<RCC_CarControllerV3>().speed > 10)
        {
            other.gameObject.GetComponent<Animator>().SetTrigger("HitByCar");

            // The car's speed value is passed as damage, so faster hits take more health.
            other.gameObject.GetComponent<USPRS_EnemyFireGrounded>().ReduceEnemyHealth(GetComponent<RCC_CarControllerV3>().speed);
        }

    }
}
