// Stand-in for the ConsoliAds ad service and Unity Ads (not their code): no ad is ever shown here.
using UnityEngine;

public class ConsoliAds
{
	public static ConsoliAds Instance = new ConsoliAds ();

	public void ShowInterstitial (int sceneIndex) { }
	public void ShowBanner (int sceneIndex) { }
	public void HideBanner () { }
	public void LoadNativeAd (int sceneIndex) { }
	public void ShowNativeAd (int sceneIndex) { }
}

namespace ConsoliDLL
{
	// The project only names this namespace.
	static class Namespace { }
}

namespace UnityEngine.Advertisements
{
	// The project only names this namespace.
	static class Namespace { }
}
