using UnityEngine;

/// <summary>
/// Banner, interstitial and rewarded videos through the ad network. Single persistent instance, as
/// OthersManager. A video watched to the end grants its reward: 1 double health, 2 skip the level.
/// </summary>
public class AdsManager : MonoBehaviour {

	public static AdsManager instance = null;

	void Awake()
	{
		if (instance != null && instance != this) {
			Destroy (gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}

	public void ShowBanner()
	{
		AdNetwork.ShowBanner ();
	}

	public void HideBanner()
	{
		AdNetwork.HideBanner ();
	}

	public void TryShowInterstitial()
	{
		AdNetwork.ShowInterstitial ();
	}

	public bool IsAvailableVideoReward()
	{
		return AdNetwork.videoReady;
	}

	public void ShowVideoReward(int type)
	{
		AdNetwork.ShowRewardedVideo (() => GiveVideoReward (type));
	}

	private void GiveVideoReward(int type)
	{
		LevelProgressManager progress = LevelProgressManager.instance;
		if (type == 1) {
			// The level is replayed with double health.
			progress.isDoubleHealth = true;
		} else {
			// As ClickNext, with the next level opened first.
			progress.ResetCountGameOverThisLevel ();
			progress.OpenNextLevel ();
			progress.GoNextLevel ();
		}
		progress.PlayCurrentLevel ();
	}
}
