// Stand-in for the SmartLocalization library's LanguageManager and SmartCultureInfo, with only the members
// that the game's scripts call. The supported languages are the files Resources/Localization/<code>.txt
// that ship with the game (one key=text a line); English is the language at start.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace SmartLocalization
{
	public class SmartCultureInfo
	{
		public string languageCode;
		public string englishName;
	}

	public class LanguageManager : MonoBehaviour
	{
		static LanguageManager instance;
		static readonly string folder = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization");

		Dictionary<string, string> texts;

		public static LanguageManager Instance {
			get {
				if (!instance) {
					instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
					instance.ChangeLanguage("en");
				}
				return instance;
			}
		}

		/// <summary>The English name of the system's language, such as English or Russian.</summary>
		public string GetSystemLanguageEnglishName() => CultureInfo.GetCultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName;

		public List<SmartCultureInfo> GetSupportedLanguages()
		{
			return Directory.GetFiles(folder, "*.txt").Select(Path.GetFileNameWithoutExtension).OrderBy(code => code)
				.Select(code => new SmartCultureInfo { languageCode = code, englishName = CultureInfo.GetCultureInfo(code).EnglishName }).ToList();
		}

		public void ChangeLanguage(string languageCode)
		{
			texts = File.ReadAllLines(Path.Combine(folder, languageCode + ".txt")).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]);
		}

		public string GetTextValue(string key) => texts.TryGetValue(key, out string text) ? text : null;
	}
}
