/*
 * Runs a level-select screen. On start it makes sure at least one level is unlocked in PlayerPrefs
 * and enables that many child buttons under levels. On mobile without ad removal, it also logs an
 * analytics event and shows ads. Choosing a level or going back shows the loading dialog and
 * starts an async scene load with activation held back; Update then releases the scene once
 * loading reaches 0.9.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class PPTRT_LevelSelection : MonoBehaviour 
{
	public Transform levels;
	public Transform LoadingDailog;
	[HideInInspector]
	public AsyncOperation asyncLevelLoad;
	int unlockLevels;

	private AudioSource myAudio;// Reference to AudioSource
	string levelName;
	bool callOnce = true;

	void Start()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start,"PPTRT_Level Selection");
			if(PlayerPrefs.GetInt ("RemoveAds") == 0)
			{
				ConsoliAds.Instance.ShowInterstitial(1);		
				ConsoliAds.Instance.LoadNativeAd(5);
			}
		}

		// A stored zero, which is also what an absent key returns, is raised to 1 so the first
		// button is enabled.
		if(PlayerPrefs.GetInt ("PPTRT_UnlockLevels") == 0)
		{
			PlayerPrefs.SetInt("PPTRT_UnlockLevels",1);
		}
		unlockLevels = PlayerPrefs.GetInt ("PPTRT_UnlockLevels");
		for(int i=0 ;i<unlockLevels ;i++)
		{
			levels.GetChild(i).GetComponent<Button>().interactable = true;
		}
		myAudio = GetComponent<AudioSource>();
	}

	void Update()
	{
		try
		{
			// Unity holds progress at 0.9 while allowSceneActivation is false, so 0.9 means
			// loading is finished; callOnce stops activation from repeating every frame.
			if(asyncLevelLoad != null && asyncLevelLoad.progress >= 0.9f && callOnce ==true)
			{	
				callOnce = false;
				ActivateLoadedLevel();
			}
		}catch(System.NullReferenceException){
			Debug.Log("Async not loaded!");
		}
	}
	void ActivateLoadedLevel()
	{		
		asyncLevelLoad.allowSceneActivation = true;
	}
	void PlayButtonSound() 
	{
		myAudio.Play();
	}
	IEnumerator Loading(string LevelName) 
	{
		asyncLevelLoad = Application.LoadLevelAsync(LevelName);
		// Activation waits here so that Update decides when the new scene replaces this one.
		asyncLevelLoad.allowSceneActivation = false;				
		yield return asyncLevelLoad;
	}
	public void SelectLevel(int levelNumb)
	{
		PlayButtonSound();
		PlayerPrefs.SetInt("PPTRT_CurrentLevel",levelNumb);
		LoadingDailog.gameObject.SetActive(true);
		
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(PlayerPrefs.GetInt ("RemoveAds") == 0)
			{
				ConsoliAds.Instance.ShowNativeAd(5);
				ConsoliAds.Instance.HideBanner();
			}
		}
		StartCoroutine(Loading("PPTRT_GamePlay"));
	}
	public void BackButton()
	{
		PlayButtonSound();
		LoadingDailog.gameObject.SetActive(true);
		
		StartCoroutine(Loading("PPTRT_MainMenu"));
	}
}
