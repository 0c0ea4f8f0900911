/*
 * Shows the selected stage's title and progress. Stages from index 10 on count again from 1 and
 * are marked with the "big" word. That word appears either by scaling up a separate label or, for
 * Chinese, by inserting it into the title. Progress reads cleared levels over total levels,
 * colored by the stage theme.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SmartLocalization;

public class StageInfoView : MonoBehaviour {
	[SerializeField] Text stageNameText;
	[SerializeField] Text stageProgressText;
	[SerializeField] Text bigText;

	int curStageIdx;

	bool isChinese;

	public void InitStageInfoView(int startStageIdx = 0) {

		CountryType currCountry = CountryManager.Instance.GetCountryBySystemLanguage();
		if(currCountry==CountryType.SimpleChniese || currCountry==CountryType.TraditionalChniese)
		{
			isChinese = true;
			// For Chinese the separate label stays hidden and the word goes into the title
			// instead.
			bigText.enabled = false;
		}
		else
		{
			isChinese = false;
			bigText.enabled = true;			
		}

		bigText.transform.localScale = Vector2.zero;
		bigText.text = GameUtil.GetTextValue("big", bigText);

		curStageIdx = startStageIdx;
		ChangeTextColor(curStageIdx);
	}

	/// <summary>
	///  해당 스테이지로 텍스트 컬러와 스테이지명을 변경한다.
	/// </summary>
	/// <param name="stageIdx"></param>
	public void ChangeTextColor(int stageIdx) {
		

		// Finishes any running scale tween first, so quick page changes do not overlap animations.
		bigText.transform.DOComplete();
		if(stageIdx >= 10) {
			if(!isChinese)
			{
				bigText.transform.DOScale(1,0.4f).SetEase(Ease.OutBack);
				stageNameText.text = GameUtil.GetFormatedTextValue("stageTitle",stageIdx - 9, stageNameText);		
			}
			else
			{	
				string strStage = GameUtil.GetFormatedTextValue("stageTitle",stageIdx - 9, stageNameText);
				// Puts the word just before the title's final character.
				strStage = strStage.Insert(strStage.Length-1,LanguageManager.Instance.GetTextValue("big"));
				stageNameText.text = strStage;
			}
		} else {
			if(!isChinese)
			{
				bigText.transform.DOScale(0,0.2f).SetEase(Ease.InSine);
			}
			stageNameText.text = GameUtil.GetFormatedTextValue("stageTitle",stageIdx + 1, stageNameText);
		}
		
		StageLevel lastStageLevel = PlayerPrefsManager.Instance.GetLastStageLevel();
		// Later stages show 0, the last reached stage shows its levelIdx, and earlier stages show
		// the full count; e.g. last reached stage 2 at level 5 of 20 shows 5/20.
		if(lastStageLevel.stageIdx < stageIdx) {
			stageProgressText.text = MakeProgressTextFormat(stageIdx, 0);
		} else if(lastStageLevel.stageIdx == stageIdx) {
			stageProgressText.text = MakeProgressTextFormat(stageIdx, PlayerPrefsManager.Instance.GetLastStageLevel().levelIdx);
		}
		else {
			stageProgressText.text = MakeProgressTextFormat(stageIdx, StageMapManager.Instance.GetStageLevelCount(stageIdx));
		}
		
	}

	private string MakeProgressTextFormat(int stageIdx, int progressLevelCnt) {
		return "<color=white>" 
				+ progressLevelCnt + "</color><color=" 
				+ GameColor.GetTheme(stageIdx).textColor +">/"
				+ StageMapManager.Instance.GetStageLevelCount(stageIdx) + "</color>";
	}
}
