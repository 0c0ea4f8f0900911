using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;

public class CountryManager : Singleton<CountryManager> {
	/// <summary>
	/// One font a country, in CountryType order from Korean.
	/// </summary>
	[SerializeField] Font[] countryFonts;

	public CountryType currCountryType;

	static readonly string[] languageCodes = { "ko", "en", "ja", "zh-CHS", "zh-CHT" };

	void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// The saved country, else the system language's, then that language's strings, collection
	/// list and stage maps.
	/// </summary>
	public void SetLanguage() {
		currCountryType = PlayerPrefsManager.Instance.GetCountryType();
		if(currCountryType == CountryType.None) {
			currCountryType = GetCountryBySystemLanguage();
		}
		LanguageManager.Instance.ChangeLanguage(languageCodes[(int)currCountryType - 1]);
		CollectingManager.Instance.ChangeCurrCountryCollectList(currCountryType);
		StageMapManager.Instance.stageList = new List<TextAsset>(StageMapManager.Instance.GetStageMaps(currCountryType));
	}

	/// <summary>
	/// Languages without a pack of their own get English.
	/// </summary>
	public CountryType GetCountryBySystemLanguage() {
		switch(Application.systemLanguage) {
			case SystemLanguage.Korean: return CountryType.Korean;
			case SystemLanguage.Japanese: return CountryType.Japanese;
			case SystemLanguage.Chinese:
			case SystemLanguage.ChineseSimplified: return CountryType.SimpleChniese;
			case SystemLanguage.ChineseTraditional: return CountryType.TraditionalChniese;
			default: return CountryType.English;
		}
	}

	public Font GetCurrFontByCurrCountry(string text) {
		return countryFonts[(int)currCountryType - 1];
	}
}
