/*
 * A level-select cell that shows the level number, or a lock when the level is closed, and lights
 * up to three stars from the saved count. It queries LevelProgressManager with numberLevel as
 * text, which matches the one-based names the manager gives levels.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCell : MonoBehaviour {

	public int numberLevel;
	public string nameWorld;

	public GameObject numberText;
	public GameObject lockImage;
	public GameObject star1active;
	public GameObject star2active;
	public GameObject star3active;
	public GameObject star1passive;
	public GameObject star2passive;
	public GameObject star3passive;

	// Use this for initialization
	void Start () {

		numberText.GetComponent<Text>().text = "" + numberLevel;

		// Without the manager only the number text is set, and the lock and stars keep their scene
		// state.
		if (LevelProgressManager.instance) {

			// This lookup goes through GetWorldInfo, which adds the world with twenty levels if it
			// is not yet listed.
			LevelInfo levelInfo = LevelProgressManager.instance.GetLevelInfo(nameWorld, "" + numberLevel);
			bool isOpen = LevelProgressManager.instance.IsOpenLevel(nameWorld, "" + numberLevel);

			if (levelInfo != null) {

				if (isOpen)
                {
					numberText.SetActive(true);
					lockImage.SetActive(false);
				} 
				else
                {
					numberText.SetActive(false);
					lockImage.SetActive(true);
				}

				// All stars are reset to passive first, then lit by threshold. For example, a
				// countStars of 2 lights the first two and leaves the third passive.
				star1active.SetActive(false);
				star2active.SetActive(false);
				star3active.SetActive(false);
				star1passive.SetActive(true); 
				star2passive.SetActive(true); 
				star3passive.SetActive(true);

				if (levelInfo.countStars >= 1)
                {
					star1active.SetActive(true); 
					star1passive.SetActive(false);
				}

				if (levelInfo.countStars >= 2)
                {
					star2active.SetActive(true); 
					star2passive.SetActive(false);
				}

				if (levelInfo.countStars >= 3)
                {
					star3active.SetActive(true); 
					star3passive.SetActive(false);
				}
			}
		}
	}
}
