/*
 * Runs the world select screen, which has one camera position per world. For the current world it
 * shows the world panel plus either its open or its locked level panel. Start places the camera
 * straight at LevelProgressManager's current world and fills every coin label with the total
 * collected stars. The previous and next buttons change the world index, clamped to the valid
 * range, and glide the camera there. The level panels stay hidden during the glide and appear when
 * it ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectWorld : MonoBehaviour {

	public GameObject[] panelsWorlds;
	public Text[] collectedCoinsTexts;
	public GameObject[] panelsOpenLevels;
	public GameObject[] panelsLockedLevels;

	/// <summary>
	/// Indexed by world index with five entries, so world indices must run from 0 to 4.
	/// </summary>
	Vector3[] cameraPositions = new Vector3[5]{ new Vector3(27, 48, 0), new Vector3(27, 48, 93), new Vector3(27, 48, 185), new Vector3(27, 48, 277.2f), new Vector3(27, 48, 370)};
	public Camera camera;

	// Use this for initialization
	void Start () {
		if (LevelProgressManager.instance) {
			GoToWorld (LevelProgressManager.instance.currentWorldIndex, false);
			foreach (Text t in collectedCoinsTexts) {
				t.text = "" + LevelProgressManager.instance.GetAllCollectedStars ();
			}
		}
	}

	//Buttons =====

	public void ClickBack()
	{
		LoadingScreenManager.LoadScene ("MainMenu", Color.black);
		SoundManager.instance.PlayButton ();
	}

	/// <summary>
	/// number is 1-based: button 3 opens level index 2, and only if that level is open in the
	/// current world.
	/// </summary>
	public void OpenLevel(int number)
	{
		if (LevelProgressManager.instance && LevelProgressManager.instance.IsOpenLevel(LevelProgressManager.instance.GetWorldName(LevelProgressManager.instance.currentWorldIndex), LevelProgressManager.instance.GetLevelName(number-1))) {
			LevelProgressManager.instance.currentLevelIndex = (number - 1);
			LevelProgressManager.instance.PlayCurrentLevel ();
			SoundManager.instance.PlayButton ();
		}
	}

	public void ClickPrevWorld()
	{
		GoToWorld (Mathf.Max(LevelProgressManager.instance.currentWorldIndex-1, 0), true);
		SoundManager.instance.PlayButton ();
	}

	public void ClickNextWorld()
	{
		// The index is clamped so the last world stays put: with three worlds, 2 plus 1 is held at
		// 2. Prev likewise holds at 0.
		GoToWorld (Mathf.Min(LevelProgressManager.instance.currentWorldIndex+1, LevelProgressManager.instance.worlds.Count-1), true);
		SoundManager.instance.PlayButton ();
	}

	//==============

	private void GoToWorld(int newIndex, bool needAnimation)
	{
		LevelProgressManager.instance.currentWorldIndex = newIndex;
		HideAllPanelsLevels ();
		if (needAnimation) {
			// A move still running is stopped, so only the newest one shows the panels.
			StopAllCoroutines ();
			StartCoroutine (MoveCameraTo (cameraPositions[LevelProgressManager.instance.currentWorldIndex]));
		} else {
			camera.transform.position = cameraPositions[LevelProgressManager.instance.currentWorldIndex];
			ShowNeedPanelLevels ();
		}
	}

	/// <summary>
	/// Each frame lerps from the camera's current position while t rises to 1 over about 0.5
	/// seconds, so the move starts fast and slows down. The last step, with t at 1 or more, lands
	/// exactly on pos before the panels are shown.
	/// </summary>
	IEnumerator MoveCameraTo(Vector3 pos)
	{
		float t = 0.0f;
		float timeToMove = 0.5f;
		while (t < 1.0f) {
			t += Time.deltaTime * (1.0f / timeToMove);
			camera.transform.position = Vector3.Lerp (camera.transform.position, pos, t);
			yield return null;
		}
		ShowNeedPanelLevels ();
	}

	private void HideAllPanelsLevels()
	{
		foreach (GameObject g in panelsWorlds) {
			g.SetActive (false);
		}
		foreach (GameObject g in panelsOpenLevels) {
			if (g) {
				g.SetActive (false);
			}
		}
		foreach (GameObject g in panelsLockedLevels) {
			if (g) {
				g.SetActive (false);
			}
		}
	}

	private void ShowNeedPanelLevels()
	{
		panelsWorlds [LevelProgressManager.instance.currentWorldIndex].SetActive (true);
		if (LevelProgressManager.instance) {
			if (LevelProgressManager.instance.IsOpenWorld (LevelProgressManager.instance.GetWorldName(LevelProgressManager.instance.currentWorldIndex))) {
				if (panelsOpenLevels [LevelProgressManager.instance.currentWorldIndex]) {
					panelsOpenLevels [LevelProgressManager.instance.currentWorldIndex].SetActive (true);
				}
			} else {
				if (panelsLockedLevels [LevelProgressManager.instance.currentWorldIndex]) {
					panelsLockedLevels [LevelProgressManager.instance.currentWorldIndex].SetActive (true);
				}
			}
		}
	}
}
