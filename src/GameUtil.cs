using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public static class GameUtil {
	/// <summary>
	/// The current language's string for key; the Text gets the current country's font.
	/// </summary>
	public static string GetTextValue(string key, Text text) {
		string value = LanguageManager.Instance.GetTextValue(key);
		text.font = CountryManager.Instance.GetCurrFontByCurrCountry(value);
		return value;
	}

	public static string GetFormatedTextValue(string key, object arg, Text text) {
		return string.Format(GetTextValue(key, text), arg);
	}

	/// <summary>
	/// Canvases are made for 720x1280: screens as wide as that or wider match height (1), narrower
	/// ones match width (0).
	/// </summary>
	public static float GetScaleMatch() {
		return (float)Screen.width / Screen.height >= 720f / 1280f ? 1 : 0;
	}

	/// <summary>
	/// The screen's width in canvas units.
	/// </summary>
	public static int GetNormalizedWidth() {
		if(GetScaleMatch() <= 0.1f) return 720;
		return (int)(1280f * Screen.width / Screen.height);
	}

	/// <summary>
	/// Countries other than English ones can pick another language pack.
	/// </summary>
	public static bool IsSelectLanguegePackCountry(CountryType countryType) {
		return countryType != CountryType.English;
	}
}
