using UnityEngine.Events;
using UnityEngine.UI;

public static class ButtonExtension
{
	/// <summary>
	/// Makes action the button's only click listener, so a button that changes its job (DLCButton1:
	/// download, then launch) does not keep the old one.
	/// </summary>
	public static void AddEventListener(this Button button, UnityAction action)
	{
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(action);
	}
}
