// Stand-in for Unity Standard Assets' CrossPlatformInput (not its code): virtual buttons and axes.
// A press makes GetButtonDown true in the frame after it and GetButton true until SetButtonUp;
// the host's part presses buttons and sets axes.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static Dictionary<string, int> pressedAt = new Dictionary<string, int> ();
		static Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static void SetButtonDown (string name)
		{
			if (!pressedAt.ContainsKey (name)) pressedAt [name] = Time.frameCount;
		}

		public static void SetButtonUp (string name) { pressedAt.Remove (name); }
		public static bool GetButton (string name) { return pressedAt.ContainsKey (name); }
		public static bool GetButtonDown (string name) { return pressedAt.TryGetValue (name, out int frame) && frame == Time.frameCount - 1; }
		public static void SetAxis (string name, float value) { axes [name] = value; }
		public static float GetAxis (string name) { return axes.TryGetValue (name, out float v) ? v : 0f; }

		internal static void Reset ()
		{
			pressedAt.Clear ();
			axes.Clear ();
		}
	}

	// An on-screen button bound to the virtual button Name.
	public class ButtonHandler : MonoBehaviour
	{
		public string Name;

		public void SetUpState () { CrossPlatformInputManager.SetButtonUp (Name); }
	}
}
