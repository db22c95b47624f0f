using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Turns the camera by the swipe axes while enabled (aim mode): HorizontalSwipe turns it, and
/// VerticalSwipe, inverted, pitches it within minimumY and maximumY. It starts from the camera's
/// facing in the first frame after it is enabled, once aim mode has placed the camera.
/// </summary>
public class USPRS_SmoothMouseLook : MonoBehaviour
{
    public float sensitivity = 0.2f;
    public float smoothing = 10f;
    public float minimumY = -30f, maximumY = 30f;

    private float rotationX, rotationY;
    private bool lookStarted;

    void OnEnable()
    {
        lookStarted = false;
    }

    void Update()
    {
        if (!lookStarted)
        {
            // Starts from the current facing so the camera does not snap.
            lookStarted = true;
            rotationX = transform.eulerAngles.y;
            rotationY = 0;
        }
        rotationX += CrossPlatformInputManager.GetAxis("HorizontalSwipe") * sensitivity;
        rotationY += CrossPlatformInputManager.GetAxis("VerticalSwipe") * -1 * sensitivity;
        rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
        transform.rotation = Quaternion.Euler(
            Mathf.LerpAngle(transform.eulerAngles.x, rotationY, smoothing * Time.deltaTime),
            Mathf.LerpAngle(transform.eulerAngles.y, rotationX, smoothing * Time.deltaTime), 0);
    }
}
