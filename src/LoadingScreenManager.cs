using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes behind a loading screen faded in the given colour. The screen's art is not here.
/// </summary>
public class LoadingScreenManager : MonoBehaviour {

	public static void LoadScene(string sceneName, Color color)
	{
		SceneManager.LoadScene (sceneName);
	}

	/// <summary>
	/// The level, with the HUD loaded on top of it.
	/// </summary>
	public static void LoadScenes(string levelScene, string hudScene, Color color)
	{
		SceneManager.LoadScene (levelScene);
		SceneManager.LoadScene (hudScene, LoadSceneMode.Additive);
	}
}
