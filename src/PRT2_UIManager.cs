/*
 * Switches screens through the UIScreens array by index: 0 on start, 1 pause, 2 win, 3 lose, 4
 * loading, 5 ship controls. It runs the story dialog, then the instruction dialog, which ends by
 * starting the controls and the level timer. It pauses and resumes through the global time scale
 * and audio muting, and handles win and lose with rewards, unlocks, analytics and mobile
 * interstitials. It loads scenes asynchronously, keeps progress in PlayerPrefs and reads the
 * active player and level data from PRT2_GameManager.instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Vehicles.Aeroplane;
using GameAnalyticsSDK;

public class PRT2_UIManager : MonoBehaviour
{
	#region Variables

	AsyncOperation loadScene;
	public GameObject[] UIScreens;
	public GameObject rcc_controlCanvas;
	/// <summary>
	/// NextLevel stops advancing once the incremented OpenSelectedLevel reaches this count.
	/// </summary>
	int totalLevels = 15;
	AudioSource myAudio;
	/// <summary>
	/// StopAllAudios mutes these sources and ResumeAllAudios unmutes them, alongside the active
	/// vehicle's own audio.
	/// </summary>
	public AudioSource[] stopAudios;

	public AudioClip gameWinAudio;
	public AudioClip gameLoseAudio;

	public GameObject nextLevelBtn;

	//Story
	public GameObject StartingStory;
	//Instructions
	public GameObject instructionBox;
	public Text textbox;
	public Text StoryText;
	string instructions;

	public Text rewardTxt;
	//--------
	#endregion

	#region StartingFunctions
	void Awake ()
	{
		DeActiveAllScreens ();
		// Time.timeScale is global and persists across scene loads, so a scene entered after a
		// pause would otherwise start frozen.
		Time.timeScale = 1f;
	}

	void Start ()
	{
		// Releases the fire virtual buttons so neither starts the level pressed.
		SetShootUp ();
		myAudio = GetComponent<AudioSource> ();
		UIScreens [0].SetActive (true);
	}
	#endregion


	/// <summary>
	/// First of a chain: ShowStory, then CloseStoryBox opens the instructions, then
	/// CloseMissionDialog enables the controllers and starts the timer.
	/// </summary>
	public void ShowStory ()
	{
		StartingStory.gameObject.SetActive (true);
		string instructions = PRT2_GameManager.instance.levelStats.storyTxt.ToString ();
		StartCoroutine (Typer (instructions, StoryText));
	}

	public void CloseStoryBox ()
	{
		StartingStory.SetActive (false);
		showInstructions ();
	}

	public void showInstructions ()
	{
		instructionBox.SetActive (true);
		string instructions = PRT2_GameManager.instance.levelStats.instruction.ToString ();
		StartCoroutine (Typer (instructions, textbox));
	}

	public void CloseMissionDialog ()
	{
		instructionBox.SetActive (false);
		PRT2_GameManager.instance.setControllers ();
		PRT2_GameManager.instance.StartTimerNow ();
	}


	#region UIButtons
	public void PlaySound ()
	{
		myAudio.Play ();
	}

	public void OnPause ()
	{
		StopAllAudios ();
		PlaySound ();
		// Freezing time also halts Typer and any other WaitForSeconds coroutine until OnResume
		// restores it.
		Time.timeScale = 0f;
		UIScreens [1].SetActive (true);

		if (Application.platform == RuntimePlatform.Android ||
		    Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// GetInt returns 0 for a missing key, so ads show unless RemoveAds was set to a
			// nonzero value.
			if (PlayerPrefs.GetInt ("RemoveAds") == 0)
			{
				ConsoliAds.Instance.ShowInterstitial (2);
			}
		}
	}

	public void OnResume ()
	{
		Time.timeScale = 1f;
		PlaySound ();
		ResumeAllAudios ();
		UIScreens [1].SetActive (false);
	}

	public void OnRestart ()
	{
		PlaySound ();
		Time.timeScale = 1f;
		DeActiveAllScreens ();
		StartCoroutine (Loading ("PRT2_GamePlay"));
	}

	public void GotoHome ()
	{
		PlaySound ();
		Time.timeScale = 1f;
		DeActiveAllScreens ();
		StartCoroutine (Loading ("Main"));
	}

	public void NextLevel ()
	{
		PlaySound ();
		// With totalLevels 15, OpenSelectedLevel 13 becomes 14 and loads; 14 becomes 15, which
		// fails the check and only logs.
		int val = PlayerPrefs.GetInt ("OpenSelectedLevel");
		val++;
		if (val < totalLevels)
		{
			PlayerPrefs.SetInt ("OpenSelectedLevel", val);
			StartCoroutine (Loading ("PRT2_GamePlay"));
		} else
		{
			print ("Game Ended");
		}
	}
	#endregion

	#region GameStatus

	public void GameOver (bool status)
	{
		StopAllAudios ();
		StopOtherVehiclesSounds ();
		// Setting gameOver also makes grounded enemies stop their shoot animation and skip the
		// rest of their update.
		PRT2_GameManager.instance.TimerScript.stop = true;
		PRT2_GameManager.instance.gameOver = true;

		SetShootUp ();

		if (status)
		{
			myAudio.PlayOneShot (gameWinAudio);
			UIScreens [2].SetActive (true);
			// Reward accumulates across levels: this level's points are added to the stored total,
			// which is then saved.
			PlayerPrefs.SetInt ("Reward", PlayerPrefs.GetInt ("Reward") + PRT2_GameManager.instance.levelStats.levelPoints);
			PlayerPrefs.Save ();
			rewardTxt.text = "Reward: " + PRT2_GameManager.instance.levelStats.levelPoints.ToString ();
			// levelno 14 is treated as the last level, so the next-level button is hidden instead
			// of unlocking another level.
			if (PRT2_GameManager.instance.levelno != 14)
			{
				UnlockLevel ();
			} else
			{
				nextLevelBtn.SetActive (false);
			}
			GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, "PRT2_Level " + PRT2_GameManager.instance.levelForGA + " Win");

			if (Application.platform == RuntimePlatform.Android ||
			    Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if (PlayerPrefs.GetInt ("RemoveAds") == 0)
				{
					ConsoliAds.Instance.ShowInterstitial (3);
				}
			}
		} else
		{
			myAudio.PlayOneShot (gameLoseAudio);
			UIScreens [3].SetActive (true);
			GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, "PRT2_Level " + PRT2_GameManager.instance.levelForGA + " Lose");

			if (Application.platform == RuntimePlatform.Android ||
			    Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if (PlayerPrefs.GetInt ("RemoveAds") == 0)
				{
					ConsoliAds.Instance.ShowInterstitial (4);
				}
			}
		}
	}

	void UnlockLevel ()
	{
		// Unlocks only when the level just won is the furthest unlocked one: with both keys at 3,
		// UnlockedLevels becomes 4, while replaying level 1 with 3 unlocked changes nothing. Level
		// 14 unlocks nothing further.
		if (PlayerPrefs.GetInt ("UnlockedLevels") == PlayerPrefs.GetInt ("OpenSelectedLevel"))
		{
			if (PlayerPrefs.GetInt ("OpenSelectedLevel") != 14)
			{
				PlayerPrefs.SetInt ("UnlockedLevels", PlayerPrefs.GetInt ("UnlockedLevels") + 1);
			}
		}
	}

	public void ActivateShipControls ()
	{
		UIScreens [5].SetActive (true);
		rcc_controlCanvas.SetActive (false);
	}

	#endregion

	void DeActiveAllScreens ()
	{
		for (int i = 0; i < UIScreens.Length; i++)
		{
			UIScreens [i].SetActive (false);
		}
	}

	/// <summary>
	/// Only an active player with an AeroplaneController is affected; its wind and engine sources
	/// come from AeroplaneAudio.
	/// </summary>
	public void MuteActiveVehicleSFX ()
	{
		if (PRT2_GameManager.instance.activePlayer.GetComponent<AeroplaneController> () != null)
		{
			PRT2_GameManager.instance.activePlayer.GetComponent<AeroplaneAudio> ().m_WindSoundSource.mute = true;
			PRT2_GameManager.instance.activePlayer.GetComponent<AeroplaneAudio> ().m_EngineSoundSource.mute = true;
		}
	}

	public void UnMuteActiveVehicleSFX ()
	{
		// Unmutes the aeroplane wind and engine sources only when the player has no BikeControl or
		// RCC_CarControllerV3 but does have an AeroplaneController.
		if (PRT2_GameManager.instance.activePlayer.GetComponent<BikeControl> () != null)
		{
		} else if (PRT2_GameManager.instance.activePlayer.GetComponent<RCC_CarControllerV3> () != null)
		{
		} else if (PRT2_GameManager.instance.activePlayer.GetComponent<AeroplaneController> () != null)
		{
			PRT2_GameManager.instance.activePlayer.GetComponent<AeroplaneAudio> ().m_WindSoundSource.mute = false;
			PRT2_GameManager.instance.activePlayer.GetComponent<AeroplaneAudio> ().m_EngineSoundSource.mute = false;
		}
	}

	public void StopOtherVehiclesSounds ()
	{
		for (int i = 0; i < PRT2_GameManager.instance.objVehicle.Length; i++)
		{
			if (PRT2_GameManager.instance.activePlayer.GetComponent<AeroplaneController> () != null)
			{
				PRT2_GameManager.instance.activePlayer.GetComponent<AeroplaneAudio> ().m_WindSoundSource.mute = true;
				PRT2_GameManager.instance.activePlayer.GetComponent<AeroplaneAudio> ().m_EngineSoundSource.mute = true;
			} else if (PRT2_GameManager.instance.activePlayer.GetComponent<RCC_CarControllerV3> () != null)
			{
			} else if (PRT2_GameManager.instance.activePlayer.GetComponent<BikeControl> () != null)
			{
				// Deactivates the same grandchild that StopAllAudios hides and ResumeAllAudios
				// shows again.
				PRT2_GameManager.instance.activePlayer.transform.GetChild (0).GetChild (2).gameObject.SetActive (false);	
			}
		}
	}

	public void StopAllAudios ()
	{

		foreach (AudioSource aud in stopAudios)
		{
			aud.mute = true;
		}

		// The first matching controller wins, tested in the order aeroplane, car, bike;
		// ResumeAllAudios mirrors each branch.
		if (PRT2_GameManager.instance.activePlayer.GetComponent<AeroplaneController> () != null)
		{
			PRT2_GameManager.instance.activePlayer.GetComponent<AeroplaneAudio> ().m_WindSoundSource.mute = true;
			PRT2_GameManager.instance.activePlayer.GetComponent<AeroplaneAudio> ().m_EngineSoundSource.mute = true;
		} else if (PRT2_GameManager.instance.activePlayer.GetComponent<RCC_CarControllerV3> () != null)
		{
			PRT2_GameManager.instance.activePlayer.GetComponent<AudioSource> ().mute = true;
		} else if (PRT2_GameManager.instance.activePlayer.GetComponent<BikeControl> () != null)
		{
			PRT2_GameManager.instance.activePlayer.transform.GetChild (0).GetChild (2).gameObject.SetActive (false);	
		} 

	}

	public void ResumeAllAudios ()
	{
		foreach (AudioSource aud in stopAudios)
		{
			aud.mute = false;
		}

		if (PRT2_GameManager.instance.activePlayer.GetComponent<AeroplaneController> () != null)
		{
			PRT2_GameManager.instance.activePlayer.GetComponent<AeroplaneAudio> ().m_WindSoundSource.mute = false;
			PRT2_GameManager.instance.activePlayer.GetComponent<AeroplaneAudio> ().m_EngineSoundSource.mute = false;
		} else if (PRT2_GameManager.instance.activePlayer.GetComponent<RCC_CarControllerV3> () != null)
		{
			PRT2_GameManager.instance.activePlayer.GetComponent<AudioSource> ().mute = false;
		} else if (PRT2_GameManager.instance.activePlayer.GetComponent<BikeControl> () != null)
		{
			PRT2_GameManager.instance.activePlayer.transform.GetChild (0).GetChild (2).gameObject.SetActive (true);	
		}
	}

	#region EndingFunctions
	void SetShootUp ()
	{
		// SetButtonUp marks these virtual buttons released, so code reading them stops firing.
		CrossPlatformInputManager.SetButtonUp ("FireBullets");
		CrossPlatformInputManager.SetButtonUp ("FireMissile");
	}
		

	IEnumerator Loading (string sceneName)
	{
		UIScreens [4].SetActive (true);
		// Screen 4 stays up until the new scene replaces this one; the coroutine ends when the
		// load completes.
		loadScene = SceneManager.LoadSceneAsync (sceneName);

		yield return loadScene;
	}

	/// <summary>
	/// Types text one character every 0.04 seconds of scaled time, plays the box's AudioSource for
	/// each character and appends to any text the box already holds. 100 characters take about 4.04
	/// seconds, counting the first delay. The box needs an AudioSource.
	/// </summary>
	IEnumerator Typer (string instruction, Text textBox)
	{
		yield return new WaitForSeconds (0.04f);
		int alphabetCount = 0;

		while (alphabetCount < instruction.Length)
		{

			char character = instruction [alphabetCount];

			textBox.GetComponent<AudioSource> ().Play ();


			textBox.text += character;

			yield return new WaitForSeconds (0.04f);
			alphabetCount++;
		}
	}
	#endregion
}
