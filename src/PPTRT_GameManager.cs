using UnityEngine;

/// <summary>
/// Runs one PPTRT level: levels[PPTRT_CurrentLevel - 1] is the only level active. Each parked spot
/// calls updateObjective; when all the level's PPTRT_ParkingScript spots are done, the level is won.
/// </summary>
public class PPTRT_GameManager : MonoBehaviour 
{
	public static PPTRT_GameManager instance;

	public GameObject[] levels;
	public GameObject dumyPlane;
	public GameObject winScreen;

	int levelNumber;
	int spots;
	int parked;

	void Awake()
	{
		instance = this;
		// Level numbers start at 1, as PPTRT_LevelSelection's buttons pass them.
		levelNumber = PlayerPrefs.GetInt("PPTRT_CurrentLevel");
		for(int i=0 ;i<levels.Length ;i++)
		{
			levels[i].SetActive(i == levelNumber - 1);
		}
		spots = CountSpots(levels[levelNumber - 1].transform);
	}

	int CountSpots(Transform t)
	{
		int count = t.GetComponent<PPTRT_ParkingScript>() ? 1 : 0;
		for(int i=0 ;i<t.childCount ;i++)
		{
			count += CountSpots(t.GetChild(i));
		}
		return count;
	}

	public void updateObjective()
	{
		parked++;
		if(parked == spots)
		{
			winScreen.SetActive(true);
			// Missing or zero means one unlocked level, as PPTRT_LevelSelection reads it.
			int unlocked = PlayerPrefs.GetInt("PPTRT_UnlockLevels");
			if(unlocked == 0)
			{
				unlocked = 1;
			}
			// Only the highest unlocked level unlocks another, and only if one exists.
			if(unlocked == levelNumber && levelNumber < levels.Length)
			{
				PlayerPrefs.SetInt("PPTRT_UnlockLevels", levelNumber + 1);
			}
			PlayerPrefs.Save();
		}
	}
}
