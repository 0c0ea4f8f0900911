// Small working replacement for Smart Localization's LanguageManager, which no registry serves: a language's
// strings are read from Resources "Localization/Language.<code>", one "key=value" a line.
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization {
	public class LanguageManager {
		public static readonly LanguageManager Instance = new LanguageManager();
		Dictionary<string, string> texts = new Dictionary<string, string>();

		public void ChangeLanguage(string languageCode) {
			texts.Clear();
			foreach (string line in Resources.Load<TextAsset>("Localization/Language." + languageCode).text.Split('\n')) {
				int i = line.IndexOf('=');
				if (i > 0) texts[line.Substring(0, i)] = line.Substring(i + 1).TrimEnd('\r');
			}
		}

		public string GetTextValue(string key) { return texts.TryGetValue(key, out string value) ? value : null; }
	}
}
