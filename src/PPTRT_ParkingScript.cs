/*
 * On the first Player entry, waits 2 seconds, then removes its minimap item, updates the game
 * manager's objective and deactivates itself.
 */
using UnityEngine;

public class PPTRT_ParkingScript : MonoBehaviour 
{
	bool callOnce = true;
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player") && callOnce)
		{
			// Cleared before Invoke so that repeated entries cannot schedule it again.
			callOnce = false;
			Invoke ("InvokeDelay",2f);
			if(other.transform.name == "Plane")
			{
				PPTRT_GameManager.instance.dumyPlane.SetActive(true);
			}
		}
	}
	void InvokeDelay()//this is called 2 secs after the player enters the trigger
	{
		GetComponent<bl_MiniMapItem>().DestroyItem(true);
		PPTRT_GameManager.instance.updateObjective();
		gameObject.SetActive(false);
	}
}
