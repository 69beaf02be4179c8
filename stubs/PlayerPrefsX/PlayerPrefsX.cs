// Stand-in for the PlayerPrefsX script (arrays and bools in Unity's PlayerPrefs): each value is kept
// in PlayerPrefs under its own key, so PlayerPrefs.HasKey sees it; int arrays as "1|2|3", bools as 1/0.
using System;
using UnityEngine;

public static class PlayerPrefsX {
	public static bool SetIntArray(string key, int[] values) {
		PlayerPrefs.SetString(key, string.Join("|", values));
		return true;
	}

	public static int[] GetIntArray(string key) {
		string s = PlayerPrefs.GetString(key, "");
		return s == "" ? new int[0] : Array.ConvertAll(s.Split('|'), int.Parse);
	}

	public static bool SetBool(string name, bool value) {
		PlayerPrefs.SetInt(name, value ? 1 : 0);
		return true;
	}

	public static bool GetBool(string name) {
		return PlayerPrefs.GetInt(name) == 1;
	}
}
