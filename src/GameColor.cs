using UnityEngine;

/// <summary>
/// The colour theme of a stage; textColor is a "#rrggbb" string for rich text.
/// </summary>
public class GameColor {
	public Color bg;
	public Color[] lvButtons;
	public Color lvButtonDisableText;
	public Color towerGradient;
	public string textColor;

	static GameColor[] themes = {
		new GameColor { bg = new Color(0.31f, 0.62f, 0.86f), lvButtons = new Color[] { new Color(0.98f, 0.66f, 0.2f), new Color(0.5f, 0.6f, 0.7f) },
			lvButtonDisableText = new Color(0.75f, 0.8f, 0.85f), towerGradient = new Color(0.2f, 0.45f, 0.7f), textColor = "#9fd4ff" },
		new GameColor { bg = new Color(0.55f, 0.36f, 0.75f), lvButtons = new Color[] { new Color(0.95f, 0.45f, 0.6f), new Color(0.6f, 0.5f, 0.7f) },
			lvButtonDisableText = new Color(0.8f, 0.75f, 0.85f), towerGradient = new Color(0.4f, 0.25f, 0.6f), textColor = "#e0b8ff" }
	};

	public static GameColor GetTheme(int stageIdx) {
		return themes[stageIdx % themes.Length];
	}

	public static GameColor GetCurrTheme() {
		return GetTheme(GlobalValue.currStageIdx);
	}
}
