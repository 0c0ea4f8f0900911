using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stage maps of each language, one text a stage and one level a line.
/// </summary>
public class StageMapManager : Singleton<StageMapManager> {
	public TextAsset[] stageKor;
	public TextAsset[] stageEng;
	public TextAsset[] stageJpa;
	public TextAsset[] stageScn;
	public TextAsset[] stageTcn;

	/// <summary>
	/// The current language's maps, set by CountryManager.SetLanguage.
	/// </summary>
	public List<TextAsset> stageList = new List<TextAsset>();

	void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	public TextAsset[] GetStageMaps(CountryType countryType) {
		switch(countryType) {
			case CountryType.Korean: return stageKor;
			case CountryType.Japanese: return stageJpa;
			case CountryType.SimpleChniese: return stageScn;
			case CountryType.TraditionalChniese: return stageTcn;
			default: return stageEng;
		}
	}

	/// <summary>
	/// 0 for a stage page with no map.
	/// </summary>
	public int GetStageLevelCount(int stageIdx) {
		if(stageIdx >= stageList.Count) return 0;
		return stageList[stageIdx].text.Trim().Split('\n').Length;
	}

	public int GetCurrStageLevelCount() {
		return GetStageLevelCount(GlobalValue.currStageIdx);
	}

	public int GetStageCnt(CountryType countryType) {
		return GetStageMaps(countryType).Length;
	}

	/// <summary>
	/// True past the language's stage count; the count itself means every stage is cleared.
	/// </summary>
	public bool IsOverThanMyCountry(CountryType countryType, int stageIdx) {
		return stageIdx > GetStageCnt(countryType);
	}
}
