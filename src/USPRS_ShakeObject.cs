using UnityEngine;

/// <summary>
/// Shakes the object it is on: for duration seconds each frame moves it by up to amount.
/// </summary>
public class USPRS_ShakeObject : MonoBehaviour
{
    private float shakeAmount;
    private float shakeTimeLeft;

    public void ShakeCamera(float amount, float duration)
    {
        shakeAmount = amount;
        shakeTimeLeft = duration;
    }

    void Update()
    {
        if (shakeTimeLeft > 0)
        {
            shakeTimeLeft -= Time.deltaTime;
            transform.position += new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount));
        }
    }
}
