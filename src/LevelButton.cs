/*
 * Sets a level button's color, text and clickability from its ButtonType using the current theme.
 * On press it stores its level index in GlobalValue and loads the in-game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButton : MonoBehaviour {
	[SerializeField] Image buttonBg;
	[SerializeField] Text levelText;
	[SerializeField] GameObject startIcon;
	[SerializeField] Button lvButton;

	private int myLvIndex;
	public void InitLevelButton(int levelIdx, ButtonType buttonType) {
		myLvIndex = levelIdx;
		// The shown number is one-based, so index 0 displays level 1.
		levelText.text = GameUtil.GetFormatedTextValue("levelButton", levelIdx+1, levelText);

		switch(buttonType) {
			// Locked uses the second theme button color and dimmed text; Challanging and Cleard
			// share the first color and differ only in showing the start icon.
			case ButtonType.Locked:
				buttonBg.color = GameColor.GetCurrTheme().lvButtons[1];
				levelText.color = GameColor.GetCurrTheme().lvButtonDisableText;
				lvButton.interactable = false;
				startIcon.SetActive(false);
				break;
			case ButtonType.Challanging:
				buttonBg.color = GameColor.GetCurrTheme().lvButtons[0];
				levelText.color = Color.white;
				lvButton.interactable = true;
				startIcon.SetActive(true);
				break;
			case ButtonType.Cleard:
				buttonBg.color = GameColor.GetCurrTheme().lvButtons[0];
				levelText.color = Color.white;
				lvButton.interactable = true;
				startIcon.SetActive(false);
				break;
		}


	}

	public void OnPressedLevelButton() {		
		// Set before LoadScene so the index is already in GlobalValue when the new scene starts.
		GlobalValue.currLevelIdx = myLvIndex;
		SoundManager.Instance.PlayEffect(EffectSound.Touch);
		SceneManager.LoadScene(SceneType.InGame.ToString());
	}

}
