using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Drives the ship by the Horizontal (turn) and Vertical (throttle) axes. USPRS_CheckParkingSpot
/// disables it when the ship parks; SmoothFollow follows shipCamTarget.
/// </summary>
public class USPRS_ShipMovement : MonoBehaviour
{
    public Transform shipCamTarget;
    public float speed = 10f;
    public float turnSpeed = 30f;

    void Update()
    {
        float turn = CrossPlatformInputManager.GetAxis("Horizontal");
        float throttle = CrossPlatformInputManager.GetAxis("Vertical");
        transform.rotation = transform.rotation * Quaternion.Euler(0, turn * turnSpeed * Time.deltaTime, 0);
        transform.position += transform.forward * throttle * speed * Time.deltaTime;
    }
}
