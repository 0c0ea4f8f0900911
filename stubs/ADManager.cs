// Plain stand-in for the ad service: it logs what it is asked to do and shows no ad.
using UnityEngine;

public class ADManager {
	public static readonly ADManager Instance = new ADManager();

	public void ResetAdTimeButtonList() { Debug.Log("[Ad] reset ad time buttons"); }

	public void ShowBanner(bool isShow) { Debug.Log("[Ad] banner " + (isShow ? "shown" : "hidden")); }
}
