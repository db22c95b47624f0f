using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;
using UnityEngine.PlugIn;

/// <summary>
/// When ResetObject is pressed, passes the name of the scene at index 0 to the loader.
/// </summary>
[RequireComponent(typeof (GUITexture))]
public class ForcedReset : MonoBehaviour
{

    // Update is called once per frame
    private void Update()
    {
        // if we have forced a reset ...
        if (CrossPlatformInputManager.GetButtonDown("ResetObject"))
        {
            // ... reload the scene
            Utils.loadSceneSV(SceneManager.GetSceneAt(0).name);
        }
    }
}
