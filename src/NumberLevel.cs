/*
 * Shows the current world and level as a localized, upper-cased title in two Text fields, then
 * destroys its object after one second.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class NumberLevel : MonoBehaviour {

	public Text nameLevel;
	public Text nameLevel2;

	// Use this for initialization
	void Start () {

		if (LevelProgressManager.instance) {

			int worldIndex = LevelProgressManager.instance.currentWorldIndex;
			int levelIndex = LevelProgressManager.instance.currentLevelIndex;

			string worldName = LevelProgressManager.instance.GetWorldName (worldIndex);
			Debug.Log("1 worldName = " + worldName);
			// The world name from the list serves as the localization key.
			worldName = SmartLocalization.LanguageManager.Instance.GetTextValue(worldName);
			Debug.Log("2 worldName = " + worldName);
			// For example, a localized "Snow" with level index 2 becomes "Snow 3", then "SNOW 3".
			nameLevel.text = worldName + " " + LevelProgressManager.instance.GetLevelName(levelIndex);
			nameLevel.text = nameLevel.text.ToUpper();

			nameLevel2.text = nameLevel.text;

		}

		// This runs even without the manager, so the object is removed either way.
		Destroy (gameObject, 1);
		
	}

}
