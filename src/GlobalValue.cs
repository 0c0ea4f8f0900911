/// <summary>
/// Values shared between scenes for one run of the app.
/// </summary>
public static class GlobalValue {
	public static int currStageIdx;
	public static int currLevelIdx;
	public static bool isFirstStartApp = true;
	public static bool isFirstAccess = true;
	public static int adCoolTimeHour = 24;
	public static int coinAdPopupDelaySec = 300;
}
