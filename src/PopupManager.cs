using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupManager : Singleton<PopupManager> {
	Dictionary<PopupType, BasePopup> popups = new Dictionary<PopupType, BasePopup>();

	/// <summary>
	/// Makes the scene's popups from Resources "Popups/[scene]/[popup]" under the canvas, hidden.
	/// </summary>
	public void InitPopups(SceneType sceneType, Transform canvas) {
		foreach(PopupType popupType in Enum.GetValues(typeof(PopupType))) {
			BasePopup prefab = Resources.Load<BasePopup>("Popups/" + sceneType + "/" + popupType);
			if(prefab == null) continue;
			BasePopup popup = Instantiate(prefab);
			popup.transform.SetParent(canvas, false);
			popup.gameObject.SetActive(false);
			popup.PreInit();
			popup.SetTexts();
			popups[popupType] = popup;
		}
	}

	public void ShowPopup(PopupType popupType) {
		popups[popupType].ShowPopup();
	}
}
