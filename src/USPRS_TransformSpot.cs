/*
 * Declares an empty component with no fields or behavior.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class USPRS_TransformSpot : MonoBehaviour {
}
