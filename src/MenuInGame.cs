/*
 * Runs the in-game HUD and its state panels: play, pause, game over, win and new world. Each state
 * switch turns the other panels off and sets Time.timeScale, 0 to freeze play and 1 to resume, so
 * any path out of a frozen state must set it back. Start reads the saved control type and hand to
 * pick one control pad, and records the full health bar width that RefreshHealthBar scales from.
 * GameOver and Win end a level: they stop the hero, report to LevelProgressManager, choose buttons
 * and stars, and play the matching sound. Each one returns early once the other's panel is up.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuInGame : MonoBehaviour {

	public GameObject panelPlay;
	public GameObject panelPause;
	public GameObject panelGameOver;
	public GameObject panelWin;
	public GameObject panelOpenNewWorld;

	public GameObject panelGameOverTypeNone;
	public GameObject panelGameOverTypeX2;
	public GameObject panelGameOverTypeSkip;
	public GameObject panelX2Plashka;

	public GameObject iconBulletOne;
	public GameObject iconBulletTriple;
	public GameObject iconBulletCurve;
	public GameObject iconBulletCurveMine;
	public GameObject iconBulletTarget;
	public GameObject iconBulletPower;

	public RectTransform healthRectTransform;
	/// <summary>
	/// Full width of the health bar as laid out in the scene, read in Start. Until Start has run it
	/// is 0, and RefreshHealthBar would collapse the bar.
	/// </summary>
	float healthStartWidth;

	public Selectable buttonNext;

	public GameObject buttonNextEnableState;
	public GameObject buttonNextDisableState;

	public GameObject panelControlPadTap;
	public GameObject panelControlPadTapLeft;
	public GameObject panelControl2Pads;
	public GameObject panelControl2PadsLeft;
	public GameObject panelControl2PadsAutoShoot;
	public GameObject panelControl2PadsLeftAutoShoot;
	public GameObject panelControlPadShootAim;
	public GameObject panelControlPadShootAimLeft;

	public GameObject star1;
	public GameObject star2;
	public GameObject star3;

	public GameObject[] previewImages;

	public GameObject panelTutorial;

	/// <summary>
	/// World index that TryOpenWorld returned in Win, kept so ClickGoNewWorld can jump to that
	/// world.
	/// </summary>
	private int lastIndexOpenWorld;


	// Use this for initialization
	void Start () {
		panelPlay.SetActive (true);
		panelPause.SetActive (false);
		panelGameOver.SetActive (false);
		panelWin.SetActive (false);
		healthStartWidth = healthRectTransform.sizeDelta.x;

		RefreshIconBullet ();
		ShowTypeControl ();

		if (SoundManager.instance) {
			SoundManager.instance.PlayGameBackgroundMusic ();
		}

		// On a tutorial level the tutorial panel stays up and is destroyed after 3 seconds; on any
		// other level it is hidden at once.
		if (LevelProgressManager.instance && LevelProgressManager.instance.isTutorialLevel()) {
			GameObject.Destroy (panelTutorial, 3.0f);
		} else {
			panelTutorial.SetActive (false);
		}

		if (LevelProgressManager.instance && LevelProgressManager.instance.isDoubleHealth) {
			panelX2Plashka.SetActive (true);
		} else {
			panelX2Plashka.SetActive (false);
		}
	}

	// The engine calls this with true when the game goes to the background.
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus) {
			AutoPause ();
		}
	}

	/// <summary>
	/// Hides every state panel, including the pause panel, freezes time and loads the Settings
	/// scene on top. The game stays frozen under Settings until something sets the time scale back.
	/// </summary>
	private void AutoPause()
	{
		panelPlay.SetActive (false);
		panelPause.SetActive (false);
		panelGameOver.SetActive (false);
		panelWin.SetActive (false);
		Time.timeScale = 0;
		SceneManager.LoadScene ("Settings", LoadSceneMode.Additive);
	}

	/// <summary>
	/// Hides all eight control panels and the new-world panel, then shows the one that matches
	/// typeControl and the hand setting. A typeControl outside the four cases leaves no pad shown.
	/// The two-pad types also switch on the hero's aim marker.
	/// </summary>
	public void ShowTypeControl()
	{
		if (OthersManager.instance) {
			panelControlPadTap.SetActive (false);
			panelControlPadTapLeft.SetActive (false);
			panelControl2Pads.SetActive (false);
			panelControl2PadsLeft.SetActive (false);
			panelControl2PadsAutoShoot.SetActive (false);
			panelControl2PadsLeftAutoShoot.SetActive (false);
			panelControlPadShootAim.SetActive (false);
			panelControlPadShootAimLeft.SetActive (false);
			panelOpenNewWorld.SetActive (false);
			if (OthersManager.instance.info.useControlLeftHand) {
				switch (OthersManager.instance.info.typeControl) {
				case "PadTap":
					panelControlPadTapLeft.SetActive (true);
					break;
				case "2PadsNeedShoot":
					panelControl2PadsLeft.SetActive (true);
					RefreshHeroAim ();
					break;
				case "2PadsAutoShoot":
					panelControl2PadsLeftAutoShoot.SetActive (true);
					RefreshHeroAim ();
					break;
				case "PadShootAutoAim":
					panelControlPadShootAimLeft.SetActive (true);
					break;
				}
			} else {
				switch (OthersManager.instance.info.typeControl) {
				case "PadTap":
					panelControlPadTap.SetActive (true);
					break;
				case "2PadsNeedShoot":
					panelControl2Pads.SetActive (true);
					RefreshHeroAim ();
					break;
				case "2PadsAutoShoot":
					panelControl2PadsAutoShoot.SetActive (true);
					RefreshHeroAim ();
					break;
				case "PadShootAutoAim":
					panelControlPadShootAim.SetActive (true);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Curving bullet types get transformAim2 and every other type gets transformAim1. The method
	/// only turns one marker on and never hides the other.
	/// </summary>
	private void RefreshHeroAim()
	{
		HeroTank h = FindObjectOfType<HeroTank> ();
		if (h) {
			if (h.typeBullet == HeroTank.TypeBullets.Curve || h.typeBullet == HeroTank.TypeBullets.MineCurve) {
				h.transformAim2.gameObject.SetActive (true);
			} else {
				h.transformAim1.gameObject.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Freezes time and swaps the play panel for the pause panel. ClickPlay undoes both and hides
	/// the banner again.
	/// </summary>
	public void ClickPause()
	{
		panelPlay.SetActive (false);
		panelPause.SetActive (true);
		panelGameOver.SetActive (false);
		panelWin.SetActive (false);
		Time.timeScale = 0;
		if (SoundManager.instance) {
			SoundManager.instance.PlayButton ();
		}
		AdsManager.instance.ShowBanner ();
	}

	public void ClickPlay()
	{
		panelPlay.SetActive (true);
		panelPause.SetActive (false);
		panelGameOver.SetActive (false);
		panelWin.SetActive (false);
		Time.timeScale = 1;
		SoundManager.instance.PlayButton ();
		AdsManager.instance.HideBanner ();
	}

	/// <summary>
	/// Time scale goes back to 1 because this can be reached from the frozen pause or end panels.
	/// Clearing the game-over count makes later game-over offers count afresh.
	/// </summary>
	public void ClickMenu()
	{
		LoadingScreenManager.LoadScene ("SelectWorld", Color.black);
		if (LevelProgressManager.instance) {
			LevelProgressManager.instance.ResetCountGameOverThisLevel ();
		}
		Time.timeScale = 1;
		SoundManager.instance.PlayButton ();
		if (SoundManager.instance) {
			SoundManager.instance.PlayMenusBackgroundMusic ();
		}
		AdsManager.instance.HideBanner ();
	}

	/// <summary>
	/// Does not clear the game-over count, so repeated deaths keep adding up toward the X2 and skip
	/// offers.
	/// </summary>
	public void ClickReplay()
	{
		Time.timeScale = 1;
		if (LevelProgressManager.instance) {
			LevelProgressManager.instance.PlayCurrentLevel ();
		}
		SoundManager.instance.PlayButton ();
		AdsManager.instance.HideBanner ();
	}

	/// <summary>
	/// The count is cleared first so the next level starts with no deaths recorded. GoNextLevel
	/// runs before PlayCurrentLevel so the load acts on whatever level it selects.
	/// </summary>
	public void ClickNext()
	{
		if (LevelProgressManager.instance) {
			LevelProgressManager.instance.ResetCountGameOverThisLevel ();
		}
		Time.timeScale = 1;
		if (LevelProgressManager.instance) {
			LevelProgressManager.instance.GoNextLevel ();
			LevelProgressManager.instance.PlayCurrentLevel ();
		}
		if (SoundManager.instance) {
			SoundManager.instance.PlayButton ();
		}
		AdsManager.instance.HideBanner ();
	}

	/// <summary>
	/// Sets the world index before ClickMenu loads the world select scene. That scene's Start reads
	/// currentWorldIndex to place its camera, so the player lands on the newly opened world.
	/// </summary>
	public void ClickGoNewWorld()
	{
		if (LevelProgressManager.instance) {
			LevelProgressManager.instance.ResetCountGameOverThisLevel ();
		}
		if (LevelProgressManager.instance) {
			LevelProgressManager.instance.currentWorldIndex = lastIndexOpenWorld;
		}
		ClickMenu ();
		AdsManager.instance.HideBanner ();
	}

	public void ClickCloseNewWorld()
	{
		panelWin.SetActive (true);
		panelOpenNewWorld.SetActive (false);
		Time.timeScale = 1;
		SoundManager.instance.PlayButton ();
	}
		
	public void GameOver()
	{
		// Once the win or new-world panel is showing, a later death does not replace it.
		if (panelWin.activeSelf || panelOpenNewWorld.activeSelf) {
			return;
		}
		AdsManager.instance.ShowBanner ();
		AdsManager.instance.TryShowInterstitial ();
		// Counted before RefreshGameOverPanelType runs below, because that method reads this count
		// to choose which offer to show.
		if (LevelProgressManager.instance) {
			LevelProgressManager.instance.IncCountGameOverThisLevel ();
		}
		DisableHero ();
		panelPlay.SetActive (false);
		panelPause.SetActive (false);
		panelGameOver.SetActive (true);
		panelWin.SetActive (false);
		RefreshGameOverPanelType ();
		FlurryManager.instance.Event ("Game over = " + LevelProgressManager.instance.GetWorldName(LevelProgressManager.instance.currentWorldIndex) + LevelProgressManager.instance.GetLevelName(LevelProgressManager.instance.currentLevelIndex));
		if (SoundManager.instance) {
			SoundManager.instance.StopBackgroundMusic ();
			SoundManager.instance.PlayGameOver ();
		}
	}

	public void Win()
	{
		// A level that is already lost cannot then be won.
		if (panelGameOver.activeSelf) {
			return;
		}
		AdsManager.instance.ShowBanner ();
		AdsManager.instance.TryShowInterstitial ();
		if (LevelProgressManager.instance) {
			LevelProgressManager.instance.ResetCountGameOverThisLevel ();
		}
		DisableHero ();
		panelPlay.SetActive (false);
		panelPause.SetActive (false);
		panelGameOver.SetActive (false);
		panelWin.SetActive (true);
		buttonNextEnableState.SetActive (false);
		buttonNextDisableState.SetActive (false);

		// With no next level, the Next button is made non-interactive and shown in its disabled
		// look.
		if (LevelProgressManager.instance && LevelProgressManager.instance.IsNextLevelExist()==false) {
			buttonNext.enabled = false;
			buttonNextDisableState.SetActive (true);
		} else {
			buttonNextEnableState.SetActive (true);
		}

		HeroTank hero = FindObjectOfType<HeroTank> ();
		if (hero) {
			star1.SetActive (false);
			star2.SetActive (false);
			star3.SetActive (false);
			// Stars follow the remaining health. For example, countHealth 2 lights star1 and
			// star2, and 0 or less lights none.
			if (hero.countHealth >= 1) {
				star1.SetActive (true);
			}
			if (hero.countHealth >= 2) {
				star2.SetActive (true);
			}
			if (hero.countHealth >= 3) {
				star3.SetActive (true);
			}
			if (LevelProgressManager.instance) {
				LevelProgressManager.instance.CompleteCurrentLevel (hero.countHealth);
			}
			if (LevelProgressManager.instance) {
				// TryOpenWorld returns -1 when no world opens. Any other value indexes
				// previewImages, so that array needs an entry for every index it can return.
				int i = LevelProgressManager.instance.TryOpenWorld ();
				if (i != -1) {
					panelWin.SetActive (false);
					panelOpenNewWorld.SetActive (true);
					if (previewImages [i]) {
						previewImages [i].SetActive (true);
					}
					lastIndexOpenWorld = i;
				}
			}
		}
		if (SoundManager.instance) {
			SoundManager.instance.StopBackgroundMusic ();
			SoundManager.instance.PlayWin ();
		}

		FlurryManager.instance.Event ("Win = " + LevelProgressManager.instance.GetWorldName(LevelProgressManager.instance.currentWorldIndex) + LevelProgressManager.instance.GetLevelName(LevelProgressManager.instance.currentLevelIndex));
	}

	private void DisableHero()
	{
		HeroTank hero = FindObjectOfType<HeroTank> ();
		if (hero) {
			hero.Disabled ();
		}
	}

	private void RefreshIconBullet()
	{
		iconBulletOne.SetActive (false);
		iconBulletTriple.SetActive (false);
		iconBulletCurve.SetActive (false);
		iconBulletCurveMine.SetActive (false);
		iconBulletTarget.SetActive (false);
		iconBulletPower.SetActive (false);
		if (GameManager.hero) {
			switch (GameManager.hero.typeBullet) {
				case HeroTank.TypeBullets.OneBounce:
					iconBulletOne.SetActive (true);
					break;
				case HeroTank.TypeBullets.Curve:
					iconBulletCurve.SetActive (true);
					break;
				case HeroTank.TypeBullets.MineCurve:
					iconBulletCurveMine.SetActive (true);
					break;
				case HeroTank.TypeBullets.Target:
					iconBulletTarget.SetActive (true);
					break;
				case HeroTank.TypeBullets.Power:
					iconBulletPower.SetActive (true);
					break;
				case HeroTank.TypeBullets.Triple:
					iconBulletTriple.SetActive (true);
					break;
			}
		}
	}

	/// <summary>
	/// Keeps the height and sets the width to a percentage of the start width. With a start width
	/// of 200, 50 gives 100 and 0 collapses the bar. Values above 100 widen it past its start size.
	/// </summary>
	public void RefreshHealthBar(float percentage)
	{
		healthRectTransform.sizeDelta = new Vector2 ((percentage / 100.0f) * healthStartWidth, healthRectTransform.sizeDelta.y);
	}

	public void ClickSettings()
	{
		SceneManager.LoadScene ("Settings", LoadSceneMode.Additive);
		panelPause.SetActive (false);
		SoundManager.instance.PlayButton ();
		Debug.Log ("ClickSettings");
	}

	public void ClickX2()
	{
		AdsManager.instance.ShowVideoReward (1);
	}

	public void ClickSkipLevel()
	{
		AdsManager.instance.ShowVideoReward (2);
	}

	/// <summary>
	/// With a reward video available, 3 or more deaths on this level offer the skip layout. Exactly
	/// 2 deaths offer X2 unless double health is already on, and anything else gets the plain
	/// layout; for example, 2 deaths with double health shows plain. Without a video the plain
	/// layout always shows.
	/// </summary>
	private void RefreshGameOverPanelType()
	{
		panelGameOverTypeNone.SetActive (false);
		panelGameOverTypeX2.SetActive (false);
		panelGameOverTypeSkip.SetActive (false);
		if (AdsManager.instance.IsAvailableVideoReward ()) {
			if (LevelProgressManager.instance && LevelProgressManager.instance.countGameOverThisLevel >= 3) {
				panelGameOverTypeSkip.SetActive (true);
			} else if (LevelProgressManager.instance && LevelProgressManager.instance.countGameOverThisLevel >= 2 && !LevelProgressManager.instance.isDoubleHealth) {
				panelGameOverTypeX2.SetActive (true);
			} else {
				panelGameOverTypeNone.SetActive (true);
			}
		} else {
			panelGameOverTypeNone.SetActive (true);
		}
	}
}
