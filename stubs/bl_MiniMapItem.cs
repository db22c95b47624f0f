// Stand-in for the minimap package's item (not its code): no minimap is drawn; the item only
// records whether its icon is shown.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
	public bool iconShown = true;

	public void HideItem () { iconShown = false; }

	public void DestroyItem (bool immediate)
	{
		iconShown = false;
		Destroy (this);
	}
}
