using UnityEngine;

/// <summary>
/// Pages through the children of content, one screen width a page, and tells its listener the
/// page it moves to.
/// </summary>
public class SnapScrollView : MonoBehaviour {
	[SerializeField] RectTransform content;

	ISnapListen listener;
	public int currIdx { get; private set; }

	public void InitSnapScrollView(int startIdx, ISnapListen listener) {
		MovePage(startIdx);
		this.listener = listener;
	}

	public void SetPageForIndex(int idx) {
		MovePage(idx);
		listener.OnListen(currIdx);
	}

	void MovePage(int idx) {
		currIdx = Mathf.Clamp(idx, 0, content.childCount - 1);
		content.anchoredPosition = new Vector2(-currIdx * GameUtil.GetNormalizedWidth(), 0);
	}
}
