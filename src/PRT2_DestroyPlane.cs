using UnityEngine;

public class PRT2_DestroyPlane : MonoBehaviour {

	#region WhenObjectOutOFRange
	void OnCollisionEnter (Collision other) {
		// if something other that ground/objects collede with ship then die
		if (other.gameObject.tag == "Destroy") {
			PRT2_GameManager.instance.GameLoseDelay ();
		}
	}
	#endregion

}
