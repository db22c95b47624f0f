/*
 * Calls the game manager's updateObjective 0.1 s after a "CharPlayer" collider enters; the once
 * flag turns several quick entries into a single call.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;


public class USPRS_EnterCar : MonoBehaviour {
	bool once = false;
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "CharPlayer")
        {
			once = true;
			Invoke("CallUpdate", 0.1f);      
		}
    }
	void CallUpdate()
	{
		if(once){
			once = false;
			USPRS_GameManager.instance.updateObjective();      
		}
	
	}
}
