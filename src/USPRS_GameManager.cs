using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

/// <summary>
/// Runs one USPRS level: levels[USPRS2_OpenSelectedLevel] is the only level active, its objectives
/// are shown one at a time, the player's health is kept, and a win is saved for USPRS_MainMenu.
/// Also swaps the player's forms (robot, cars) when a transformation ends.
/// </summary>
public class USPRS_GameManager : MonoBehaviour
{
    public static USPRS_GameManager instance;

    public USPRS_LevelStats[] levels;
    public GameObject player;
    public GameObject winScreen;
    public GameObject loseScreen;
    public Slider healthSlider;
    public float playerHealth = 100f;
    public SmoothFollow cameraFollow;

    public GameObject robToGTRBtn, robToFordBtn, gtrToRobBtn, fordToRobBtn;
    public GameObject dummyTruck;

    [HideInInspector] public GameObject activePlayer;
    [HideInInspector] public USPRS_LevelStats levelStats;
    [HideInInspector] public Transform[] objectives;
    [HideInInspector] public int levelno, objCount, parkCount;
    [HideInInspector] public bool gameOver, updateOnce, carAudio;

    private GameObject nextForm;
    private float startTime;
    private bool loseOnce = true;
    private bool checkOnce = true;

    void Awake()
    {
        instance = this;
        levelno = PlayerPrefs.GetInt("USPRS2_OpenSelectedLevel");
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].gameObject.SetActive(i == levelno);
        }
        levelStats = levels[levelno];
        // false = the robot walks, true = the level starts in its first vehicle.
        activePlayer = levelStats.loadVehicle ? levelStats.objVehicles[0].gameObject : player;
        objectives = levelStats.objectives;
        for (int i = 0; i < objectives.Length; i++)
        {
            objectives[i].gameObject.SetActive(i == 0);
        }
        carAudio = true;
    }

    void Start()
    {
        startTime = Time.time;
    }

    /// <summary>
    /// The current objective is done. objCount stays on the last objective when the level is won.
    /// </summary>
    public void updateObjective()
    {
        if (gameOver)
            return;
        updateOnce = false;
        objectives[objCount].gameObject.SetActive(false);
        if (objCount + 1 < objectives.Length)
        {
            objCount++;
            objectives[objCount].gameObject.SetActive(true);
            // The objective brings its vehicle; the one left behind stays where it is.
            if (levelStats.updateVehicle)
            {
                if (activePlayer == player)
                    player.SetActive(false);
                activePlayer = levelStats.objVehicles[objCount].gameObject;
                activePlayer.SetActive(true);
                FollowActivePlayer();
            }
        }
        else
        {
            GameWin();
        }
    }

    /// <summary>
    /// A passed ring is destroyed right after it reports, so the objective is checked a moment later;
    /// reports in that moment share the check.
    /// </summary>
    public void CheckDelayUpdate()
    {
        if (checkOnce)
        {
            checkOnce = false;
            Invoke("CheckRings", 0.5f);
        }
    }

    void CheckRings()
    {
        checkOnce = true;
        // The objective's rings are its children.
        if (!gameOver && objectives[objCount].childCount == 0)
        {
            updateOnce = true;
            updateObjective();
        }
    }

    public void ReducePlayerHealth(float damage)
    {
        if (gameOver)
            return;
        playerHealth -= damage;
        if (levelStats.healthBar)
        {
            healthSlider.value = playerHealth;
        }
        if (playerHealth <= 0)
        {
            GameLoseDelay();
        }
    }

    public void GameLoseDelay()
    {
        if (gameOver || !loseOnce)
            return;
        loseOnce = false;
        Invoke("GameLose", 2f);
    }

    void GameLose()
    {
        if (gameOver)
            return;
        gameOver = true;
        carAudio = false;
        loseScreen.SetActive(true);
    }

    void GameWin()
    {
        gameOver = true;
        carAudio = false;
        winScreen.SetActive(true);
        PlayerPrefs.SetInt("USPRS2_Reward", PlayerPrefs.GetInt("USPRS2_Reward") + levelStats.levelPoints);
        // The level rating is the share of levelTime taken: the less, the more stars.
        PlayerPrefs.SetFloat("USPRS2_LevelStarReward" + levelno, (Time.time - startTime) / levelStats.levelTime);
        if (PlayerPrefs.GetInt("USPRS2_UnlockedLevels") == levelno && levelno < levels.Length - 1)
        {
            PlayerPrefs.SetInt("USPRS2_UnlockedLevels", levelno + 1);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Called by the transformation buttons with the form to become. The active form's Animator
    /// plays the transformation named after that form; its animation events end it through
    /// USPRS_TransformationScript, which calls StopTransformation.
    /// </summary>
    public void StartTransformation(GameObject form)
    {
        nextForm = form;
        robToGTRBtn.SetActive(false);
        robToFordBtn.SetActive(false);
        gtrToRobBtn.SetActive(false);
        fordToRobBtn.SetActive(false);
        activePlayer.GetComponent<Animator>().SetTrigger(form.name);
    }

    public void StopTransformation()
    {
        nextForm.transform.position = activePlayer.transform.position;
        nextForm.transform.rotation = activePlayer.transform.rotation;
        activePlayer.SetActive(false);
        nextForm.SetActive(true);
        activePlayer = nextForm;
        FollowActivePlayer();
    }

    // The camera target is picked as SmoothFollow.Start picks it.
    void FollowActivePlayer()
    {
        if (activePlayer.GetComponent<USPRS_PlayerController>())
            cameraFollow.target = activePlayer.GetComponent<USPRS_PlayerController>().dummyUperRotation.GetChild(0);
        else if (activePlayer.GetComponent<USPRS_ShipMovement>())
            cameraFollow.target = activePlayer.GetComponent<USPRS_ShipMovement>().shipCamTarget;
        else
            cameraFollow.target = activePlayer.transform;
    }
}
