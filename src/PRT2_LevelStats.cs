/*
 * Holds per-level data with no behaviour: objectives, vehicles, time, points, story and
 * instruction text.
 */
using UnityEngine;

public class PRT2_LevelStats : MonoBehaviour {

	public Transform [] objectives;
	public Transform[] objVehicles;

	// time in sec
	public float levelTime;
	public int levelPoints;
	public string instruction;
	public string storyTxt;

	public bool loadVehicle;
	public bool updateVehicle;
}
