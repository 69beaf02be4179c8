// Stand-in for the AdBuddiz plug-in (AdBuddizBinding and AdBuddizManager's events): CacheAds caches
// an ad on a later frame when Host.HttpBase is set (online); ShowAd shows it (didShowAd) and the
// player closes it on a later frame (didHideAd), after which the next one is cached.
using System;
using UnityEngine;

public static class AdBuddizManager {
	internal class Session {
		public Action<string> failToShow;
		public Action cache, show, click, hide;
		public AdBuddizBinding.ABLogLevel logLevel = AdBuddizBinding.ABLogLevel.Error;
		public string publisherKey;
		public bool cached;
	}

	internal static Session S { get { return PluginRunner.State<Session>(); } }
	public static event Action<string> didFailToShowAd { add { S.failToShow += value; } remove { S.failToShow -= value; } }
	public static event Action didCacheAd { add { S.cache += value; } remove { S.cache -= value; } }
	public static event Action didShowAd { add { S.show += value; } remove { S.show -= value; } }
	public static event Action didClick { add { S.click += value; } remove { S.click -= value; } }
	public static event Action didHideAd { add { S.hide += value; } remove { S.hide -= value; } }
}

public static class AdBuddizBinding {
	public enum ABLogLevel { Info, Error }

	public static void SetLogLevel(ABLogLevel level) {
		AdBuddizManager.S.logLevel = level;
	}

	public static void SetAndroidPublisherKey(string key) {
		AdBuddizManager.S.publisherKey = key;
	}

	public static void CacheAds() {
		PluginRunner.Later(() => {
			AdBuddizManager.Session s = AdBuddizManager.S;
			if (s.cached || Host.HttpBase == null) return;
			s.cached = true;
			if (s.logLevel == ABLogLevel.Info) Debug.Log("AdBuddiz: ad cached for " + s.publisherKey);
			if (s.cache != null) s.cache();
		}, typeof(AdBuddizBinding));
	}

	public static bool IsReadyToShowAd() {
		return AdBuddizManager.S.cached;
	}

	public static void ShowAd() {
		AdBuddizManager.Session s = AdBuddizManager.S;
		if (!s.cached) {
			if (s.failToShow != null) s.failToShow(Host.HttpBase == null ? "NO_NETWORK_CONNECTION" : "NO_MORE_AVAILABLE_ADS");
			return;
		}
		s.cached = false;
		if (s.show != null) s.show();
		PluginRunner.Later(() => {
			if (s.hide != null) s.hide();
			CacheAds();
		});
	}
}
