/*
 * Runs the main menu. On start it shows the menu panel, matches the sound and music icons to the
 * saved settings in OthersManager, and shows one of two stickman figures at random. The sound and
 * music buttons flip the saved flag, write it to disk and then redraw the icons. Redrawing the
 * music icon also starts or stops the menu music. Settings opens as an additive scene over the
 * hidden menu panel, and ClickCloseSettings brings the panel back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {

	public GameObject panelMainMenu;
	public GameObject iconSoundOn;
	public GameObject iconSoundOff;
	public GameObject iconMusicOn;
	public GameObject iconMusicOff;
	public GameObject stickman1;
	public GameObject stickman2;

	// Use this for initialization
	void Start () {
		panelMainMenu.SetActive (true);
		RefreshSoundAndMusicIcons ();
		stickman1.SetActive (false);
		stickman2.SetActive (false);
		// Random.Range with int arguments excludes 100, so it yields 0 to 99. Values 51 to 99 pick
		// stickman1 (49 in 100), and 0 to 50 pick stickman2 (51 in 100).
		if (Random.Range (0, 100) > 50) {
			stickman1.SetActive (true);
		} else {
			stickman2.SetActive (true);
		}
	}

	//Buttons =============================

	public void ClickSettings()
	{
		panelMainMenu.SetActive (false);
		SceneManager.LoadScene ("Settings", LoadSceneMode.Additive);
		SoundManager.instance.PlayButton ();
	}

	public void ClickCloseSettings()
	{
		panelMainMenu.SetActive (true);
	}

	public void SelectWorld()
	{
		LoadingScreenManager.LoadScene ("SelectWorld", Color.black);
		SoundManager.instance.PlayButton ();
	}


	public void ClickSound()
	{
		if (OthersManager.instance) {
			OthersManager.instance.info.isSound = !OthersManager.instance.info.isSound;
			OthersManager.instance.Save ();
		}
		RefreshSoundAndMusicIcons ();
		SoundManager.instance.PlayButton ();
	}

	public void ClickMusic()
	{
		if (OthersManager.instance) {
			OthersManager.instance.info.isMusic = !OthersManager.instance.info.isMusic;
			OthersManager.instance.Save ();
		}
		RefreshSoundAndMusicIcons ();
		SoundManager.instance.PlayButton ();
	}

	//=========================================

	private void RefreshSoundAndMusicIcons()
	{
		if (OthersManager.instance) {
			if (OthersManager.instance.info.isSound) {
				iconSoundOn.SetActive (true);
				iconSoundOff.SetActive (false);
			} else {
				iconSoundOn.SetActive (false);
				iconSoundOff.SetActive (true);
			}
			if (OthersManager.instance.info.isMusic) {
				iconMusicOn.SetActive (true);
				iconMusicOff.SetActive (false);
				SoundManager.instance.PlayMenusBackgroundMusic ();
			} else {
				iconMusicOn.SetActive (false);
				iconMusicOff.SetActive (true);
				SoundManager.instance.StopBackgroundMusic ();
			}
		}
	}
}
