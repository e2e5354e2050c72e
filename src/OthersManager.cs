/*
 * Keeps the player's settings in one OthersInfo, stored as JSON in a file under
 * persistentDataPath. A single OthersManager survives scene loads through the static instance, and
 * a later copy destroys its own object. Load runs in Awake, and every setter writes the whole
 * record back to disk at once. Awake and Start both set the localization language from the system
 * language.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using SmartLocalization;

/// <summary>
/// The saved settings. typeControl is one of PadTap, 2PadsNeedShoot, 2PadsAutoShoot and PadShootAutoAim.
/// </summary>
[System.Serializable]
public class OthersInfo
{
	public bool isSound;
	public bool isMusic;
	public bool useControlLeftHand;
	public string typeControl;
	public string quality;

	/// <summary>
	/// The defaults: sound and music on, right hand, PadTap, high quality.
	/// </summary>
	public OthersInfo(int type)
	{
		isSound = true;
		isMusic = true;
		useControlLeftHand = false;
		typeControl = "PadTap";
		quality = "High";
	}
}

public class OthersManager : MonoBehaviour {

	public static OthersManager instance = null;

	public OthersInfo info;
	public LanguageManager languageManager;
	
	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy (this.gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
		InitStartLanguage ();
		Load ();
	}

	void Start()
	{
		InitStartLanguage ();
	}
		
	public void Save()
	{
		File.WriteAllText (GetSavedFilename (), JsonUtility.ToJson (info));
	}

	private void InitStartLanguage()
	{
		languageManager = LanguageManager.Instance;
		DontDestroyOnLoad (languageManager);
		string sysLanguageName = languageManager.GetSystemLanguageEnglishName();
		List<SmartCultureInfo> supportLanguage = languageManager.GetSupportedLanguages ();
		foreach (SmartCultureInfo culture in supportLanguage) {
			Debug.Log ("culture.englishName = " + culture.englishName);
			// The first supported language whose English name contains the system language's
			// English name wins. With no match the current language is left unchanged.
			if (culture.englishName.Contains (sysLanguageName)) {
				languageManager.ChangeLanguage (culture.languageCode);
				Debug.Log ("culture.languageCode = " + culture.languageCode);
				return;
			}
		}
	}

	/// <summary>
	/// A missing file, or one that fails to parse, is replaced by the defaults. The defaults are
	/// saved at once so the next start finds a readable file.
	/// </summary>
	private void Load()
	{
		if (System.IO.File.Exists (GetSavedFilename())) {
			bool loaded = false;
			try {
				info = JsonUtility.FromJson<OthersInfo> (File.ReadAllText (GetSavedFilename()));
				loaded = true;
			} catch (System.Exception) {
			}
			if (!loaded) {
				info = new OthersInfo (0);
				Save ();
				return;
			}

			Debug.Log ("load OthersInfo");
			Debug.Log ("2. isSound = " + info.isSound);
			Debug.Log ("2. isMusic = " + info.isMusic);
		} else {
			info = new OthersInfo (0);
			Save ();
		}
	}

	private string GetSavedFilename()
	{
		return Application.persistentDataPath + "/OtherInfo.gd";
	}

	public void ResetData()
	{
		info = new OthersInfo (0);
		Save ();
		Load ();
	}

	public void UseControlLeftHand(bool value)
	{
		info.useControlLeftHand = value;
		Save ();
	}

	public void SetTypeControl(string type)
	{
		info.typeControl = type;
		if (FlurryManager.instance) {
			FlurryManager.instance.Event ("Control = " + type);
		}
		Save ();
	}

	public void SetQualityLevel(string quality)
	{
		info.quality = quality;
		Save ();
	}

	/// <summary>
	/// Returns true on every platform except the Windows and macOS editors, so any build counts as
	/// touch.
	/// </summary>
	public static bool IsTouchControl()
	{
		if (Application.platform != RuntimePlatform.WindowsEditor
		    && Application.platform != RuntimePlatform.OSXEditor) {
			return true;
		}
		return false;
	}
}
