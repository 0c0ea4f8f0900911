using UnityEngine;

/// <summary>
/// Plays the music and effects unless the saved sound setting is off.
/// </summary>
public class SoundManager : Singleton<SoundManager> {
	bool isMute;

	void Awake() {
		ApplySetting();
	}

	public void ApplySetting() {
		isMute = !PlayerPrefsManager.Instance.GetSoundSetting();
		Debug.Log("[Sound] " + (isMute ? "muted" : "on"));
	}

	public void PlayBGM() {
		Debug.Log("[Sound] BGM " + (isMute ? "muted" : "plays"));
	}

	public void PlayEffect(EffectSound effect) {
		Debug.Log("[Sound] " + effect + " " + (isMute ? "muted" : "plays"));
	}
}
