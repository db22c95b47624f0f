using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level timer: once started it counts down, shows the time left as m:ss, pauses while stop is set
/// and loses the level at zero.
/// </summary>
public class PRT2_TimerScript : MonoBehaviour
{
	public Text timerText;
	public bool stop;
	public float timeLeft;

	bool running;

	public void StartTimer (float seconds)
	{
		timeLeft = seconds;
		running = true;
	}

	void Update ()
	{
		if (!running || stop)
			return;
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			timeLeft = 0;
			running = false;
			PRT2_GameManager.instance.GameLoseDelay ();
		}
		int seconds = Mathf.CeilToInt (timeLeft);
		timerText.text = (seconds / 60).ToString () + ":" + (seconds % 60).ToString ("00");
	}
}
