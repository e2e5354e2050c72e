using UnityEngine;

/// <summary>
/// Sounds and music. Single persistent instance, as OthersManager. Sounds play only while the saved
/// sound flag is on and music only while the music flag is on.
/// </summary>
public class SoundManager : MonoBehaviour {

	public static SoundManager instance = null;

	public AudioSource soundSource;
	public AudioSource musicSource;

	public AudioClip soundButton;
	public AudioClip soundWin;
	public AudioClip soundGameOver;
	public AudioClip musicMenus;
	public AudioClip musicGame;

	void Awake()
	{
		if (instance != null && instance != this) {
			Destroy (gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}

	public void PlayButton()
	{
		PlaySound (soundButton);
	}

	public void PlayWin()
	{
		PlaySound (soundWin);
	}

	public void PlayGameOver()
	{
		PlaySound (soundGameOver);
	}

	public void PlayMenusBackgroundMusic()
	{
		PlayMusic (musicMenus);
	}

	public void PlayGameBackgroundMusic()
	{
		PlayMusic (musicGame);
	}

	public void StopBackgroundMusic()
	{
		musicSource.Stop ();
	}

	private void PlaySound(AudioClip clip)
	{
		if (OthersManager.instance && OthersManager.instance.info.isSound) {
			soundSource.PlayOneShot (clip);
		}
	}

	private void PlayMusic(AudioClip clip)
	{
		// Music that already plays is not restarted.
		if (OthersManager.instance && OthersManager.instance.info.isMusic && !(musicSource.isPlaying && musicSource.clip == clip)) {
			musicSource.clip = clip;
			musicSource.Play ();
		}
	}
}
