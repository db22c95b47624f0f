// Stand-in for the GameAnalytics SDK (not its code): an event is logged, not sent.
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus { Start }

	public static class GameAnalytics
	{
		public static void NewProgressionEvent (GAProgressionStatus progressionStatus, string progression01)
		{
			Debug.Log ("GameAnalytics: " + progressionStatus + " " + progression01);
		}
	}
}
