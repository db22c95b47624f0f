/*
 * Calls updateObjective 0.1 seconds after a CharPlayer enters; the once flag lets only the first
 * pending invoke act.
 */
using UnityEngine;

public class PRT2_EnterCar : MonoBehaviour {
	
	bool once = false;

	void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag == "CharPlayer") {
			once = true;
			Invoke ("CallUpdate", 0.1f);
		}
	}

	void CallUpdate () {
		if (once) {
			once = false;
			PRT2_GameManager.instance.updateObjective ();
		}
	}

}
