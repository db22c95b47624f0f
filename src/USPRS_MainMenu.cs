/*
 * Runs the main menu scene. It switches between the mainMenuScreens entries (0 main menu, 1 level
 * selection, 2 during scene loading), pages through the children of levelPages, and loads the
 * gameplay scene asynchronously. Level buttons are unlocked and given stars from PlayerPrefs, and
 * the chosen level reaches the gameplay scene through PlayerPrefs as a zero-based index. On
 * Android and iOS, banner and interstitial ads are shown while the "RemoveAds" preference is 0.
 * The robot animation object is switched off for level selection and back on for the main menu.
 */
using ConsoliDLL;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class USPRS_MainMenu : MonoBehaviour {
	private AsyncOperation sceneTo;
	void Awake () {
        sceneTo = null;
    }
    public Transform levelPages;
    public GameObject[] levelBtns;
    public GameObject[] mainMenuScreens;

	public AudioClip[] _audioClip;
	AudioSource[] _audioSource;

	
	/// <summary>
	/// Starts at -1 and is set to 0 in Start. NextPage and PrevPage then shift it by one and show
	/// the matching child of levelPages.
	/// </summary>
	public int pageNum = -1;
	public Text rewardTxt;
	void Start () {
		ShowMainMenuScreen();
		ShowReward();
		
		pageNum = 0;
		levelPages.GetChild(pageNum).gameObject.SetActive(true);
		GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start,"USPRS2_MainMenu");

	}
	void ShowReward(){
		rewardTxt.text = "POINTS: "+PlayerPrefs.GetInt("USPRS2_Reward").ToString();
	}

    int starsNum;
    public int unlockedlevels;
    public Button prevPageBtn;
    public Button nextPageBtn;
    public void EnableLevelSelectionScreen()
    {
        PlayClip(0);
        roboTransformations.GetComponent<USPRS_MainMenuTransformation>().DisableTransformation();
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USPRS2_LevelSelection");

        //check if Android or iOS device, show add
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (PlayerPrefs.GetInt("RemoveAds") == 0)
            {
                ConsoliAds.Instance.ShowInterstitial(0);

            }
        }

        DeactiveAllScreens();
        mainMenuScreens[1].SetActive(true);

        // A stored 0, which is also the default for a missing key, still unlocks the first button,
        // because the loop below runs up to and including unlockedlevels. levelBtns therefore
        // needs at least unlockedlevels + 1 entries.
        unlockedlevels = PlayerPrefs.GetInt("USPRS2_UnlockedLevels");

        for (int i = 0; i <= unlockedlevels; i++)
        {
            levelBtns[i].GetComponent<Button>().interactable = true;
            // Lower saved values earn more stars. For example, 0.4 gives 3, 0.6 gives 2 and 0.8
            // gives 1, while 0 (nothing saved) or anything above 0.90 gives none.
            if (PlayerPrefs.GetFloat("USPRS2_LevelStarReward" + i) > 0.00f && PlayerPrefs.GetFloat("USPRS2_LevelStarReward" + i) <= 0.50f)
            {
                  
                starsNum = 3;
            }
            else if (PlayerPrefs.GetFloat("USPRS2_LevelStarReward" + i) > 0.50f && PlayerPrefs.GetFloat("USPRS2_LevelStarReward" + i) <= 0.75f)
            {
                starsNum = 2;
            }
            else if (PlayerPrefs.GetFloat("USPRS2_LevelStarReward" + i) > 0.75f && PlayerPrefs.GetFloat("USPRS2_LevelStarReward" + i) <= 0.90f)
            {
                starsNum = 1;
            }
            else
            {
                starsNum = 0;
            }

            // The star icons are the first starsNum children of each button. This code only
            // switches them on and never off.
            for (int j = 0; j < starsNum; j++)
            {
                levelBtns[i].transform.GetChild(j).gameObject.SetActive(true);
            }
        }

    }


    public void NextPage()
    {
		PlayClip(0);
		// Every page is hidden first, so only the new page is visible after the index changes.
		DisablePages();
        pageNum++;
        levelPages.GetChild(pageNum).gameObject.SetActive(true);
        CheckArrows();
    }

    public void PrevPage()
    {
		PlayClip(0);
		DisablePages();
        pageNum--;
        levelPages.GetChild(pageNum).gameObject.SetActive(true);
        CheckArrows();
    }

    void DisablePages()
    {
        for (int i = 0; i < levelPages.childCount; i++)
        {
            levelPages.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Page 0 disables the previous arrow and page 3 disables the next arrow, which marks pages 0
    /// to 3 as the navigable range. Any other page enables both arrows.
    /// </summary>
    public void CheckArrows()
    {
        if (pageNum == 0)
        {
            prevPageBtn.interactable = false;
            nextPageBtn.interactable = true;
        }
        else if (pageNum == (3))
        {
            prevPageBtn.interactable = true;
            nextPageBtn.interactable = false;
        }
        else
        {
            prevPageBtn.interactable = true;
            nextPageBtn.interactable = true;
        }
    }

    public void OpenSelectedLevel(int levelNo)
    {
		PlayClip(0);
        // Button numbers start at 1 and the stored index starts at 0, so level button 1 saves 0.
        PlayerPrefs.SetInt("USPRS2_OpenSelectedLevel", (levelNo - 1));
        DeactiveAllScreens();


        //check if Android or iOS device, show add
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (PlayerPrefs.GetInt("RemoveAds") == 0)
            {
                ConsoliAds.Instance.ShowInterstitial(1);

            }
        }

        StartCoroutine(Loading("USPRS_GamePlay"));

    }

    public void GoBackToMainMenu()
    {
		PlayClip(1);
		ShowMainMenuScreen();

    }

    public GameObject roboTransformations;
    /// <summary>
    /// Used by Start and GoBackToMainMenu. Re-enabling roboTransformations fires its OnEnable,
    /// which starts the animation cycle again after DisableTransformation turned it off.
    /// </summary>
    void ShowMainMenuScreen()
    {
        DeactiveAllScreens();
        mainMenuScreens[0].SetActive(true);
        roboTransformations.SetActive(true);
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "USPRS2_MainMenu");


        //check if Android or iOS device, show add
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (PlayerPrefs.GetInt("RemoveAds") == 0)
            {
                ConsoliAds.Instance.ShowBanner(0);

            }
        }

    }

    public void DeactiveAllScreens()
    {
        for (int i = 0; i < mainMenuScreens.Length; i++)
        {
            mainMenuScreens[i].SetActive(false);
        }
    }

	/// <summary>
	/// Clip 0 is the click sound used by most buttons and clip 1 is the back sound. The AudioSource
	/// is looked up on this object on every call.
	/// </summary>
	public void PlayClip (int Clipno) {
   		AudioClip clip = _audioClip[Clipno];
    	GetComponent<AudioSource>().PlayOneShot(clip);
		}

    IEnumerator Loading(string sceneName)
    {
      
        // Screen 2 stays active while the scene loads. Yielding on the AsyncOperation keeps the
        // coroutine waiting until the load finishes.
        mainMenuScreens[2].SetActive(true);


        sceneTo = SceneManager.LoadSceneAsync(sceneName);
        yield return sceneTo;
    }

	public void MoreGames () {
		PlayClip(0);

	}
	public void RateUs(){
		PlayClip(0);

	}

	public void RemoveAds(){
		PlayClip(0);
	}
	public void RestorePurchase(){
		PlayClip(0);
	}


}
