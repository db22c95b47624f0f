using UnityEngine;

/// <summary>
/// Inspector data for one level: objectives, vehicles, rating values, and text shown to the player.
/// </summary>
public class USPRS_LevelStats : MonoBehaviour
{
    public Transform[] objectives;
   
    public Transform[] objVehicles;

    public float levelTime;           //level rating according to time
    public int levelPoints;           //level rating according to time and PlayerRocketshooter kills

    public string instruction;
    public string storyTxt;

    public bool loadVehicle;         //false=load character(walk) Only  true=load vehicle

    public bool updateVehicle;

    public bool healthBar;           //HealthBar
}
