// Stand-in for the AppLovin plug-in: an interstitial preloads on a later frame (fails when
// Host.HttpBase is null, no internet); its events reach the listener object by SendMessage
// ("onAppLovinEventReceived"), as the SDK does. BannerShown tells whether ShowAd put up the banner.
using UnityEngine;

public static class AppLovin {
	class Session {
		public string listener;
		public bool preloaded, banner;
	}

	static Session S { get { return PluginRunner.State<Session>(); } }
	public static bool BannerShown { get { return S.banner; } }

	public static void InitializeSdk() {
		Debug.Log("AppLovin: SDK initialized");
	}

	public static void SetUnityAdListener(string gameObjectName) {
		S.listener = gameObjectName;
	}

	public static void PreloadInterstitial() {
		if (S.preloaded) return;
		PluginRunner.Later(() => {
			S.preloaded = Host.HttpBase != null;
			Send(S.preloaded ? "LOADEDINTER" : "LOADINTERFAILED");
		}, typeof(AppLovin));
	}

	public static bool HasPreloadedInterstitial() {
		return S.preloaded;
	}

	public static void ShowInterstitial() {
		if (!S.preloaded) return;
		S.preloaded = false;
		Send("DISPLAYEDINTER");
		PluginRunner.Later(() => Send("HIDDENINTER"));
	}

	public static void ShowAd(float x, float y) {
		S.banner = true;
	}

	public static void HideAd() {
		S.banner = false;
	}

	static void Send(string ev) {
		GameObject go = S.listener == null ? null : GameObject.Find(S.listener);
		if (go != null) go.SendMessage("onAppLovinEventReceived", ev);
	}
}
