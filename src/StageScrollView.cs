using UnityEngine;

/// <summary>
/// The stage pages: each page change updates the stage info.
/// </summary>
public class StageScrollView : MonoBehaviour, ISnapListen {
	[SerializeField] SnapScrollView snapScrollView;
	[SerializeField] StageInfoView stageInfoView;

	public void InitStageScrollView() {
		stageInfoView.InitStageInfoView(GlobalValue.currStageIdx);
		snapScrollView.InitSnapScrollView(GlobalValue.currStageIdx, this);
	}

	public int GetStageIdx() {
		return snapScrollView.currIdx;
	}

	public void OnListen(int idx) {
		stageInfoView.ChangeTextColor(idx);
	}
}
