/*
 * Passes the end of a transformation back to USPRS_GameManager after a delay. Cars wait 0.5 s;
 * bikes wait 0.5 s with USPRS_PlayerController on the active player, else 4 s.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class USPRS_TransformationScript : MonoBehaviour {

    public void StopCarTransformation()
    {
        Invoke("Call", 0.5f);
    }	
    public void StopBikeTransformation()
    {
        if(USPRS_GameManager.instance.activePlayer.GetComponent<USPRS_PlayerController>() != null)
        {
            Invoke("Call", 0.5f);
        }
        else
        {
            Invoke("Call", 4f);
        }
    }
    void Call()
    {
        // Forwards the call only in the gameplay scene.
        if(SceneManager.GetActiveScene().name == "USPRS_GamePlay")
        {
            USPRS_GameManager.instance.StopTransformation();
        }
    }
}
