/*
 * Builds the level selection scene at startup. It sets ads, language, the theme background and
 * back-key handling, then spawns the word tower for the current stage. It then decides from a
 * stored visit count and timestamp whether to show the coin ad popup. The back key returns to the
 * stage selection scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Select Level Scene의 기능을 수행한다.
/// </summary>
public class SelectLevelController : MonoBehaviour, IBackable {
	[SerializeField] RectTransform wordTowerParnet;
	[SerializeField] float fallDelay, fallTime;
	[SerializeField] ScrollRect scrollRect;
	
	Transform levelButtonRoot;
	RectTransform currStageBgObj;

	void Start() {
		ADManager.Instance.ResetAdTimeButtonList();
		ADManager.Instance.ShowBanner(true);

		CountryManager.Instance.SetLanguage();
		
		Camera.main.backgroundColor = GameColor.GetTheme(GlobalValue.currStageIdx).bg;
		BackKeyManager.Instance.InitBackKeyMgr();
		BackKeyManager.Instance.PushStack(this);
		InitStageLevelScene();
		PopupManager.Instance.InitPopups(SceneType.SelectLevel, transform);
		CoinArea.Instance.InitCoinArea(GlobalValue.currStageIdx);
		
		if(GameUtil.GetScaleMatch() <= 0.1f) {
			GetComponent<CanvasScaler>().matchWidthOrHeight = 0.66f;
		}
		
		int visitCount = PlayerPrefsManager.Instance.GetVisitedSelectLevel();
		// Below 2 visits nothing shows. At exactly 2 the popup shows, the time is stamped and the
		// count moves to 3, so this branch runs once. Above 2 it shows only when more than
		// coinAdPopupDelaySec seconds have passed since the stamp. The early return here also
		// skips UnloadUnusedAssets.
		if(visitCount < 2) return;
		if(visitCount == 2) {
			PopupManager.Instance.ShowPopup(PopupType.CoinAdPopup);
			PlayerPrefsManager.Instance.SetCoinAdDateTime(DateTime.Now); 

			PlayerPrefsManager.Instance.AddVisitedSelectLevel(1);
		} else {
			DateTime lastAdDateTime = PlayerPrefsManager.Instance.GetCoinAdDateTime();
			DateTime currDateTime = System.DateTime.Now;
			TimeSpan ts = currDateTime - lastAdDateTime;
			if(ts.TotalSeconds > GlobalValue.coinAdPopupDelaySec) {
				PopupManager.Instance.ShowPopup(PopupType.CoinAdPopup);
				PlayerPrefsManager.Instance.SetCoinAdDateTime(currDateTime);
			}
		}

		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// 현재 스테이지에 따른 배경화면과 버튼을 초기화 한다.
	/// </summary>
	void InitStageLevelScene() {
		// The prefab path uses a one-based stage number: currStageIdx 2 loads "Stages/Stage3_new".
		// The tower is then centered under the object named Canvas.
		WordTower currWordTowerPrefab = Instantiate(Resources.Load<WordTower>("Stages/"+"Stage" + (GlobalValue.currStageIdx+1) + "_new"));
		RectTransform towerTrs = currWordTowerPrefab.GetComponent<RectTransform>();
		towerTrs.SetParent(GameObject.Find("Canvas").transform, false);
		towerTrs.anchoredPosition = Vector2.zero;
		currWordTowerPrefab.InitWordTower();
		
	}

	public void OnBack() {
		SoundManager.Instance.PlayEffect(EffectSound.Touch);
		SceneManager.LoadScene(SceneType.SelectStage.ToString());
	}
}
