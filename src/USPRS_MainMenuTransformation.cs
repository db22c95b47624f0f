/*
 * Plays the menu robot animations in turn: each robotTransform entry is shown, its Animator is
 * triggered with the transform's own name, it stays for the matching delayTransform time, then it
 * is hidden. The cycle restarts on every enable and stops when DisableTransformation deactivates
 * the object.
 */
using System.Collections;
using UnityEngine;

public class USPRS_MainMenuTransformation : MonoBehaviour {
    public Transform[] robotTransform;
    public float[] delayTransform;

    private void OnEnable()
    {
        EnableTransformation();
    }

    IEnumerator StartTransformation()
    {
        for (int i = 0; i < robotTransform.Length; i++)
        {
            robotTransform[i].gameObject.SetActive(true);
            robotTransform[i].GetComponent<Animator>().SetTrigger(robotTransform[i].name);
            yield return new WaitForSeconds(delayTransform[i]);
            robotTransform[i].gameObject.SetActive(false);
        }
        StartCoroutine(StartTransformation());
    }

    public void EnableTransformation()
    {
        StartCoroutine(StartTransformation());
    }

    public void DisableTransformation()
    {
        for (int i = 0; i < robotTransform.Length; i++)
        {
            robotTransform[i].gameObject.SetActive(false);
        }
        gameObject.SetActive(false);
    }
}
