/*
 * Lays out a stage's tower in this order: tints the gradient, sizes the background, creates a
 * button and a label per level with a state from saved progress, scrolls to the current level, and
 * starts the clouds. InitWordTower is the entry point.
 */
using UnityEngine;
using UnityEngine.UI;

public class WordTower : MonoBehaviour {
	[SerializeField] Cloud[] clouds;
	[SerializeField] LevelButton levelButtonPrefab;
	[SerializeField] Image gradinetBg;
	
	[SerializeField] RectTransform levelScrollContent,bgImgTrs;

	[SerializeField] Text levelTextPrefab;
	[SerializeField] Transform levelTextRoot;
	public Transform btnRoot;
	
	Transform levelButtonRoot;
	public void InitWordTower() {
		if(gradinetBg != null){
			gradinetBg.material.SetColor("_Color",GameColor.GetCurrTheme().towerGradient);
		}
		int normalizedWidth = GameUtil.GetNormalizedWidth();
		Debug.Log("HI: " + normalizedWidth);
		
		if(GameUtil.GetScaleMatch() <= 0.1f) {
			bgImgTrs.GetComponent<Image>().SetNativeSize();
			bgImgTrs.sizeDelta = new Vector2(bgImgTrs.sizeDelta.x* 0.69f, bgImgTrs.sizeDelta.y*0.66f);
		} else {
			// Keeps the aspect ratio; width 720 with a 1000x2000 image gives height 1440.
			float rh = normalizedWidth*bgImgTrs.sizeDelta.y/bgImgTrs.sizeDelta.x;
			bgImgTrs.sizeDelta = new Vector2(normalizedWidth, rh);
		}
		InitLevelButtons();
		InitClouds();
	}
	void InitLevelButtons() {
		levelButtonRoot = transform.Find("ButtonRoot");
		// An assigned btnRoot overrides the child found by name.
		if(btnRoot != null) {
			levelButtonRoot = btnRoot;
		}
		StageLevel lastClearedStage = PlayerPrefsManager.Instance.GetLastStageLevel();
		for(int i=0;i<StageMapManager.Instance.GetCurrStageLevelCount();i++) {
			LevelButton levelButton = Instantiate(levelButtonPrefab);
			
			levelButton.transform.SetParent(levelButtonRoot);
			levelButton.transform.localScale = Vector3.one;
			// Buttons and labels stack upward 100 units apart, so level i sits at y 55 + 100i.
			levelButton.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 55 + (i *100));
			Text levelText = Instantiate(levelTextPrefab);
			levelText.transform.SetParent(levelTextRoot,false);
			levelText.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 55 + (i *100));
			levelText.text = GameUtil.GetFormatedTextValue("levelButton",(i+1),  levelText);
			
			// Earlier stages are all cleared. In the last reached stage, levels below levelIdx are
			// cleared, levelIdx itself is challenging and the rest are locked.
			if(lastClearedStage.stageIdx > GlobalValue.currStageIdx) {
				levelText.color = Color.white;
				levelButton.InitLevelButton(i,ButtonType.Cleard);
			} else if(lastClearedStage.stageIdx == GlobalValue.currStageIdx){
				if(i < lastClearedStage.levelIdx) {
					levelButton.InitLevelButton(i,ButtonType.Cleard);
				} else if( i == lastClearedStage.levelIdx) {
					levelText.color = Color.white;
					levelButton.InitLevelButton(i,ButtonType.Challanging);
				} else {
					levelText.color = GameColor.GetCurrTheme().lvButtonDisableText;
					levelButton.InitLevelButton(i,ButtonType.Locked);
				}
			}
			else { //아직 도달하지 않은 스테이지이므로 모두 잠금 처리
				
				levelText.color = GameColor.GetCurrTheme().lvButtonDisableText;
				levelButton.InitLevelButton(i,ButtonType.Locked);
			}
		}

		if(lastClearedStage.stageIdx == GlobalValue.currStageIdx) {
			if(GlobalValue.currStageIdx >= 10) {
				
				// Moves down 100 per level, clamped to the content range; level 40 gives -4000,
				// which clamps to -3200 for stages below 10.
				levelScrollContent.anchoredPosition = new Vector2(0,Mathf.Clamp(-(GlobalValue.currLevelIdx * 100),-9200, 0));
			} else {
				
				levelScrollContent.anchoredPosition = new Vector2(0,Mathf.Clamp(-(GlobalValue.currLevelIdx * 100),-3200, 0));
			}
		} else {
			levelScrollContent.anchoredPosition = Vector2.zero;
		}
	}

	void InitClouds() {
		for(int i=0;i<clouds.Length;i++) {
			// The integer Range gives crossing times of 7 to 11 seconds. Delays grow with the
			// index, so the first cloud starts without waiting.
			clouds[i].InitCloud(Random.Range(7,12), i*Random.Range(1,1.5f));
			clouds[i].StartCloud();
		}
	}
}
