/*
 * Drives the stage selection scene. On start it copies the furthest reached stage and level into
 * GlobalValue and sets up coins, popups, back key, scaling, the scroll view and the sound toggle.
 * It also shows one-time language and cross-promotion popups. Start opens the level scene only for
 * stages that exist and have been reached, and back quits the app.
 */
using System;
using UnityEngine;
using GarmeRen;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Select Stage Scene의 기능을 수행한다.
/// </summary>
public class SelectStageController : Singleton<SelectStageController>, IBackable {
	
	[SerializeField] StageScrollView stageSV;
	[SerializeField] Toggle toggle;

	[SerializeField] CrossIntersitial crossInter;
	void Start() {
		CountryManager.Instance.SetLanguage();
		SoundManager.Instance.PlayBGM();
		
		ADManager.Instance.ResetAdTimeButtonList();
		ADManager.Instance.ShowBanner(false);
		StageLevel lastStageLevel = PlayerPrefsManager.Instance.GetLastStageLevel();
		// Both current indices begin at the player's furthest progress, so the CoinArea set up
		// below uses that stage.
		GlobalValue.currStageIdx = lastStageLevel.stageIdx;
		GlobalValue.currLevelIdx = lastStageLevel.levelIdx;
		
		CoinArea.Instance.InitCoinArea(GlobalValue.currStageIdx);
		PopupManager.Instance.InitPopups(SceneType.SelectStage, transform);

		BackKeyManager.Instance.InitBackKeyMgr();
		BackKeyManager.Instance.PushStack(this);
		
		GetComponent<CanvasScaler>().matchWidthOrHeight = GameUtil.GetScaleMatch();

		stageSV.InitStageScrollView();
		toggle.isOn = PlayerPrefsManager.Instance.GetSoundSetting();
		
		// Each flag is cleared before its popup shows, so each popup appears at most once while
		// GlobalValue keeps its value.
		if(GlobalValue.isFirstStartApp) {
			GlobalValue.isFirstStartApp = false;
			if(GameUtil.IsSelectLanguegePackCountry(CountryManager.Instance.GetCountryBySystemLanguage())) {
				PopupManager.Instance.ShowPopup(PopupType.SettingTuto);
			}
		}
		
		if(GlobalValue.isFirstAccess) {
			GlobalValue.isFirstAccess = false;
			CrossPromotionManager_new.Instance.SetNewIntersitial(crossInter, false);
			crossInter.ShowIntersitial();
			
			
		}

		Resources.UnloadUnusedAssets();
		
	}

	/// <summary>
	/// Start 버튼 클릭시 호출
	/// </summary>
	public void OnPressedStart() {
		if(!CanPressStartButton()) return;
		SoundManager.Instance.PlayEffect(EffectSound.Touch);
		GlobalValue.currStageIdx = stageSV.GetStageIdx();
		
		// Counts this visit for the level scene's Start, which shows the coin ad popup once the
		// count reaches 2.
		PlayerPrefsManager.Instance.AddVisitedSelectLevel(1);
		SceneManager.LoadScene(SceneType.SelectLevel.ToString());
	}

	public bool CanPressStartButton() {
		// Rejects indices past the stage list and stages beyond the last reached one; with last
		// reached stage 3, indices 0 through 3 pass.
		if(StageMapManager.Instance.stageList.Count <= stageSV.GetStageIdx()) {
			Debug.Log("Can't stage load!");
			return false;
		}
		else if(PlayerPrefsManager.Instance.GetLastStageLevel().stageIdx < stageSV.GetStageIdx()) {
			Debug.Log("LastStage is lower than currStageIdx");
			return false;
		}
		return true;
	}
	public void OnPressedHelp() {
		PopupManager.Instance.ShowPopup(PopupType.TutorialPopup);
		SoundManager.Instance.PlayEffect(EffectSound.Touch);
	}
	
	public void OnPressedCredit() {
		PopupManager.Instance.ShowPopup(PopupType.CreditPopup);
		SoundManager.Instance.PlayEffect(EffectSound.Touch);
	}

	public void OnPressedCollect() {
		PopupManager.Instance.ShowPopup(PopupType.CollectPopup);
		SoundManager.Instance.PlayEffect(EffectSound.Touch);

	}

	public void OnPressedSoundOnOff(bool isOn) {
		PlayerPrefsManager.Instance.SetSoundSetting(isOn);
		SoundManager.Instance.ApplySetting();
	}
	// ------------- Interface IBackable ---------------
	public void OnBack() {
		SoundManager.Instance.PlayEffect(EffectSound.Touch);
		Application.Quit();
	}
}
