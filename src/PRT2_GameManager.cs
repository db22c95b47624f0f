using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs one PRT2 level: levels[OpenSelectedLevel] is the only level active, its objectives are shown
/// one at a time, and the result goes to PRT2_UIManager.GameOver.
/// </summary>
public class PRT2_GameManager : MonoBehaviour
{
	public static PRT2_GameManager instance;

	public PRT2_LevelStats[] levels;
	public GameObject player;
	public PRT2_UIManager uiManager;
	public GameObject controls;
	public Slider healthSlider;
	public float playerHealth = 100f;
	public PRT2_TimerScript TimerScript;

	[HideInInspector] public PRT2_LevelStats levelStats;
	[HideInInspector] public GameObject activePlayer;
	[HideInInspector] public Transform[] objVehicle;
	[HideInInspector] public int levelno, levelForGA;
	[HideInInspector] public bool gameOver;

	int objCount;
	bool loseOnce = true;

	void Awake ()
	{
		instance = this;
		levelno = PlayerPrefs.GetInt ("OpenSelectedLevel");
		levelForGA = levelno + 1;
		for (int i = 0; i < levels.Length; i++)
		{
			levels [i].gameObject.SetActive (i == levelno);
		}
		levelStats = levels [levelno];
		objVehicle = levelStats.objVehicles;
		activePlayer = levelStats.loadVehicle ? objVehicle [0].gameObject : player;
		for (int i = 0; i < levelStats.objectives.Length; i++)
		{
			levelStats.objectives [i].gameObject.SetActive (i == 0);
		}
		// The controls stay hidden until the mission dialog closes.
		controls.SetActive (false);
	}

	public void setControllers ()
	{
		controls.SetActive (true);
	}

	public void StartTimerNow ()
	{
		TimerScript.StartTimer (levelStats.levelTime);
	}

	public void updateObjective ()
	{
		if (gameOver)
			return;
		levelStats.objectives [objCount].gameObject.SetActive (false);
		objCount++;
		if (objCount < levelStats.objectives.Length)
		{
			levelStats.objectives [objCount].gameObject.SetActive (true);
		} else
		{
			uiManager.GameOver (true);
		}
	}

	/// <summary>
	/// A killed enemy leaves its objective soon after the report, so every report restarts the one
	/// check, which runs 1 s after the last kill.
	/// </summary>
	public void WaitUpdateSubObj ()
	{
		CancelInvoke ("CheckSubObjective");
		Invoke ("CheckSubObjective", 1f);
	}

	void CheckSubObjective ()
	{
		// The objective's enemies are its children.
		if (objCount < levelStats.objectives.Length && levelStats.objectives [objCount].childCount == 0)
		{
			updateObjective ();
		}
	}

	public void ReducePlayerHealth (float damage)
	{
		if (gameOver)
			return;
		playerHealth -= damage;
		healthSlider.value = playerHealth;
		if (playerHealth <= 0)
		{
			GameLoseDelay ();
		}
	}

	public void GameLoseDelay ()
	{
		if (gameOver || !loseOnce)
			return;
		loseOnce = false;
		Invoke ("GameLose", 2f);
	}

	void GameLose ()
	{
		if (!gameOver)
		{
			uiManager.GameOver (false);
		}
	}
}
