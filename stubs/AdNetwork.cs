// Stand-in for the ad network under AdsManager: it shows nothing and prints what it is asked to show.
// A rewarded video is ready and is watched to the end; only a test's own call sets videoReady false.
using System;
using UnityEngine;

public static class AdNetwork
{
	public static bool videoReady = true;

	public static void ShowBanner() => Debug.Log ("[ads] banner shown");

	public static void HideBanner() => Debug.Log ("[ads] banner hidden");

	public static void ShowInterstitial() => Debug.Log ("[ads] interstitial shown");

	public static void ShowRewardedVideo(Action onWatched)
	{
		Debug.Log ("[ads] rewarded video watched");
		onWatched ();
	}
}
