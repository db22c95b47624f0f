/*
 * Destroys only the first "Rings" object entering this trigger, then asks the game manager to
 * check its delayed update 0.1 seconds later.
 */
using UnityEngine;

public class USPRS_DestroyRingsChallenge : MonoBehaviour {

    public bool once=true;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Rings")
        {
            if (once)
            {
                once = false;
                Destroy(other.gameObject);
                Invoke("Call",0.1f);
            }
        }
    }

    void Call()
    {
        USPRS_GameManager.instance.CheckDelayUpdate();
    }
}
