using UnityEngine;

public class BasePopup : MonoBehaviour {
	public virtual void PreInit() {
	}

	public virtual void SetTexts() {
	}

	public virtual void ShowPopup() {
		gameObject.SetActive(true);
	}
}
