// Small working replacement for EncryptedPlayerPrefs, which no registry serves: the values are stored
// through PlayerPrefs; the keys are kept as the caller sets them.
using UnityEngine;

public static class EncryptedPlayerPrefs {
	public static string[] keys;

	public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
	public static string GetString(string key, string defaultValue) { return PlayerPrefs.GetString(key, defaultValue); }
	public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
}
