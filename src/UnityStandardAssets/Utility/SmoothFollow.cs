using System;
using UnityEngine;
using UnityEngine.PlugIn;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Characters.ThirdPerson;

namespace UnityStandardAssets.Utility
{
	public class SmoothFollow : MonoBehaviour
	{

		// The target we are following
		[SerializeField]
		public Transform target; 
		// The distance in the x-z plane to the target
		[SerializeField]
		public float distance = 10.0f;
		// the height we want the camera to be above the target
		[SerializeField]
		public float height = 5.0f;
		// How much we 
		[SerializeField]
		public float rotationDamping;
		[SerializeField]
		public float heightDamping;
		
		// Use this for initialization
		private void Start() 
        {
			// The scene name decides which game manager supplies the target. If the active player
			// has neither component, target keeps its inspector value and may stay null, and then
			// LateUpdate does nothing.
			if(Application.loadedLevelName.Contains("PTRT_") || Application.loadedLevelName.Contains("USPRS_"))
			{
				if(USPRS_GameManager.instance.activePlayer.GetComponent<USPRS_PlayerController>())
					target = USPRS_GameManager.instance.activePlayer.GetComponent<USPRS_PlayerController>().dummyUperRotation.GetChild(0);
				else if(USPRS_GameManager.instance.activePlayer.GetComponent<USPRS_ShipMovement>())
					target = USPRS_GameManager.instance.activePlayer.GetComponent<USPRS_ShipMovement>().shipCamTarget;
				}
			else 
			{
			// Every other scene needs a PRT2_PlayerController on the active player.
			target = PRT2_GameManager.instance.activePlayer.GetComponent<PRT2_PlayerController>().dummyUperRotation.GetChild(0);
			}
		}
		
		// Update is called once per frame
		private void LateUpdate()
		{
			
		    // Early out if we don't have a target
			if (!target) return;

			// Only the target's yaw is followed. Its pitch and roll are ignored.
			float wantedRotationAngle = target.eulerAngles.y;
			float wantedHeight = target.position.y + height;

			// The lerp factor is damping times deltaTime. With 2 at 60 fps, about 3.3% of the gap
			// closes each frame. Both dampings default to 0, and then the camera never turns or
			// changes height.
			float currentRotationAngle = transform.eulerAngles.y;
			float currentHeight = transform.position.y;

			// Damp the rotation around the y-axis
			currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

			// Damp the height
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

			// Convert the angle into a rotation
			Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

			// Set the position of the camera on the x-z plane to:
			// distance meters behind the target
			transform.position = target.position;
			// Only the angle and height are damped. The x-z position is placed relative to the
			// target every frame.
			transform.position -= currentRotation * Vector3.forward * distance;

			// Set the height of the camera
			transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

			// Always look at the target
			transform.LookAt (target);
		}
	}
}
