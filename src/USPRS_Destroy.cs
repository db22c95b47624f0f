/*
 * Touching an object tagged Destroy triggers the game manager's delayed game loss.
 */
using UnityEngine;

public class USPRS_Destroy : MonoBehaviour {
    void OnCollisionEnter(Collision other)
    {
        if(other.gameObject.tag=="Destroy")
        {
            USPRS_GameManager.instance.GameLoseDelay();
        }
    }
}
