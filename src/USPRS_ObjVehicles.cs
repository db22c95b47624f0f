/*
 * Stores an inspector-set array of objective vehicles; it has no logic.
 */
using UnityEngine;

public class USPRS_ObjVehicles : MonoBehaviour
{
    public GameObject[] objectivesVehicles;
}
