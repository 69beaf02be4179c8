using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public static class Utilz {
	/// <summary>
	/// Locks or unlocks a toggle; a locked one is drawn half transparent.
	/// </summary>
	public static void EnableToggle(Toggle toggle, bool enable) {
		toggle.interactable = enable;
		foreach (Graphic g in toggle.GetComponentsInChildren<Graphic>()) {
			Color c = g.color;
			c.a = enable ? 1f : 0.5f;
			g.color = c;
		}
	}

	public static void InitializeUnityADs() {
		if (Advertisement.isSupported && !Advertisement.isInitialized)
			Advertisement.Initialize(Constants.UNITY_ADS_GAME_ID);
	}

	/// <summary>
	/// Two-digit level number of the level file names, e.g. 7 gives "07".
	/// </summary>
	public static string LevelNumString(int level) {
		return level.ToString("00");
	}
}
