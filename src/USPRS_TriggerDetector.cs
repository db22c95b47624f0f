/*
 * Handles the player vehicle's contact with the world. It checks the distance to the current
 * objective to show a throttle hint, destroys the vehicle on hard or hazardous collisions,
 * collects rings, opens and closes two-leaf doors, and shows or hides the game manager's
 * transformation buttons inside tagged zones. Destruction runs through Blast, which freezes and
 * hides the vehicle and calls the game manager's lose routine three seconds later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Vehicles.Aeroplane;

public class USPRS_TriggerDetector : MonoBehaviour {

	Rigidbody rb;
	public GameObject blast;
	public GameObject destroyedPlane;
	public GameObject reduceThrottleTxt;
	Vector3 playerPos;
	bool doorOnce = true;
	bool landingProtocolOnce = true;
	public float maxRange;
	void Start () {
		rb = GetComponent<Rigidbody>();
		InvokeRepeating("CheckDestinationDistance", 5f, 3f);
	}

	void CheckDestinationDistance()
	{
		if(USPRS_GameManager.instance.activePlayer != null && !USPRS_GameManager.instance.gameOver){
 			playerPos = USPRS_GameManager.instance.objectives[USPRS_GameManager.instance.objCount].position - USPRS_GameManager.instance.activePlayer.transform.position;
 			// maxRange is compared with the squared distance, so it is a squared value: 2500
 			// covers 50 units. While a hint is showing, no new one starts; after the 6 s reset, a
 			// vehicle still in range sees the hint again at the next check.
 			if(playerPos.sqrMagnitude < maxRange && landingProtocolOnce){
 				landingProtocolOnce = false;
 				StartCoroutine(EnableLandingProtocol());
 			}
		}
	}
	IEnumerator EnableLandingProtocol()
	{
		reduceThrottleTxt.SetActive(true);
		yield return new WaitForSeconds(6f);
		reduceThrottleTxt.SetActive(false);
		landingProtocolOnce = true;
	}
    void OnCollisionEnter(Collision other)
    {
        // Aircraft explode on any collision above a forward speed of 45, whatever the tag. Other
        // vehicles explode only on objects tagged "Destroy".
        if(GetComponent<AeroplaneController>())
        {
            
            if (GetComponent<AeroplaneController>().ForwardSpeed > 45f)
            {
                Blast();
            }
        }
        else if (other.gameObject.tag == "Destroy")
        {
            Blast();
        }
    }

	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "Rings"){
			if(other.gameObject.GetComponent<AudioSource>()){
				other.gameObject.GetComponent<AudioSource>().Play();
			}
			// The ring must carry a bl_MiniMapItem. It is hidden and the game manager is notified
			// before the ring object is destroyed.
			other.GetComponent<bl_MiniMapItem>().HideItem();
			USPRS_GameManager.instance.CheckDelayUpdate();
			Destroy(other.gameObject);
		}
	}
	void OnTriggerStay(Collider other)
    {
		// doorOnce lets the stay callback open a door only once per visit, and OnTriggerExit
		// closes it only after an opening. Both require the door to have at least two children
		// with Animators.
		if(other.gameObject.tag == "Door" && other.transform.childCount>1 && doorOnce){
			doorOnce = false;
			 other.transform.GetChild(0).GetComponent<Animator>().SetTrigger("OpenDoor");
			 other.transform.GetChild(1).GetComponent<Animator>().SetTrigger("OpenDoor");
		}
        if(other.gameObject.tag == "RobToGTR")
        {
            // A zone's button appears only when the current controller matches: robot-to-car zones
            // need USPRS_PlayerController, and car-to-robot zones need RCC_CarControllerV3.
            if(GetComponent<USPRS_PlayerController>() != null)
            {
                USPRS_GameManager.instance.robToGTRBtn.SetActive(true);
            }  
        }
        else if(other.gameObject.tag == "RobToFord")
        {
            if (GetComponent<USPRS_PlayerController>() != null)
            {
                USPRS_GameManager.instance.robToFordBtn.SetActive(true);
            }
        }
        else if (other.gameObject.tag == "GTRToRob")
        {
            if(GetComponent<RCC_CarControllerV3>() != null)
            {
                USPRS_GameManager.instance.gtrToRobBtn.SetActive(true);
            }   
        }
        else if (other.gameObject.tag == "FordToRob")
        {
            if (GetComponent<RCC_CarControllerV3>() != null)
            {
                USPRS_GameManager.instance.fordToRobBtn.SetActive(true);
            }
        }
    }
	void OnTriggerExit(Collider other)
    {
		if(other.gameObject.tag == "Door" && other.transform.childCount>1 && !doorOnce){
			doorOnce = true;
			other.transform.GetChild(0).GetComponent<Animator>().SetTrigger("CloseDoor");
			other.transform.GetChild(1).GetComponent<Animator>().SetTrigger("CloseDoor");
		}
        // Leaving any zone hides its button without checking the controller type.
        if (other.gameObject.tag == "RobToGTR")
        {
           
                USPRS_GameManager.instance.robToGTRBtn.SetActive(false);
        }
        else if (other.gameObject.tag == "RobToFord")
        {
            
                USPRS_GameManager.instance.robToFordBtn.SetActive(false);
           
        }
        else if (other.gameObject.tag == "GTRToRob")
        {
            
                USPRS_GameManager.instance.gtrToRobBtn.SetActive(false);
           
        }
        else if (other.gameObject.tag == "FordToRob")
        {
            
            USPRS_GameManager.instance.fordToRobBtn.SetActive(false);
            
        }
    }
            
    
    void Blast()
    {
        GameObject blastTemp = Instantiate(blast, transform.position, transform.rotation);
        Destroy(blastTemp, 1f);
        if (GetComponent<AeroplaneController>())
        {
            Instantiate(destroyedPlane, transform.position, transform.rotation);
        }
        // Freezing the rigidbody, muting the audio and hiding all children leave the vehicle inert
        // until CallGameOver runs after 3 s. The blast effect removes itself after 1 s.
        rb.isKinematic = true;
        GetComponent<AudioSource>().enabled = false;
        for (int i=0; i< transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        Invoke("CallGameOver", 3f);

    }
    void CallGameOver()
    {
        USPRS_GameManager.instance.GameLoseDelay();
    }
   
}
