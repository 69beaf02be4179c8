/*
 * Exercises the interstitial and banner ads through GameManager, the EventManager listener lists,
 * the BoundTooltipItem placement and the native capture-capabilities response wrappers. Online
 * starts a loopback server before a scene loads, so GM.internet can become true; without it, the
 * internet check fails and the ad networks are never initialised. Random seeds decide which ad
 * network is asked first, and the host log is where shown ads and analytics events are checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.Native.Cwrapper;
using GooglePlayGames.Native.PInvoke;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;
using Status = GooglePlayGames.Native.Cwrapper.CommonErrorStatus.ResponseStatus;

// Ads, the event manager, the tooltip and the native capture-capabilities response.
public class ServicesTests : GameTest {
	/// <summary>
	/// These are the three log lines that an interstitial request can end in: one for each network,
	/// or none available.
	/// </summary>
	const string AppLovinShown = "APPLOVIN INTERSTITIAL!", AdMobShown = "ADMOB INTERSTITIAL!", NoAd = "NO INTERSTITIAL AD TO SHOW!";

	[Fact]
	public void Job28_AdsInternetCheckAndBanner() {
		// No Online call here, so the internet check logs an error and no ad network initialises
		// or caches.
		Load(Constants.SCENE_MAIN, 3f);
		Assert.True(Logged("Internet ERROR!"));
		Assert.False(GM.internet || Advertisement.isInitialized);
		Assert.False(Logged("DidCacheAd"));

		Restart();
		Online();
		Load(Constants.SCENE_MAIN);
		Assert.True(Until(() => GM.internet));
		Assert.True(GM.unityAdsInitialized && Advertisement.isInitialized);
		Assert.True(Logged("*** ADBUDDIZ *** Unity: DidCacheAd"));
		Assert.True(Logged("*** APPLOVIN *** ADS LOADED"));
		GM.currLevel = GM.maxUnlockedLevel = 2;
		Load(Constants.SCENE_LEVEL);
		// The banner appears on the level scene, the results scene hides it, and exiting after a
		// fail shows an interstitial whose shown and closed callbacks are logged.
		Assert.True(Until(() => AppLovin.BannerShown, 30f));
		GM.gameResult = 2;
		Load(Constants.SCENE_OVER);
		Assert.False(AppLovin.BannerShown);
		Click("Canvas/FailScreen/ExitButton");
		Assert.True(Logged(AppLovinShown));
		Assert.True(Logged("*** APPLOVIN *** ADS WERE SHOWN"));
		Assert.True(Until(() => Scene == Constants.SCENE_MAP));
		Assert.True(Logged("*** APPLOVIN *** ADS WERE CLOSED"));
	}

	// Either network may be asked first and the other is the fallback; none left is reported; none at all with no_ads.
	[Fact]
	public void InterstitialFallbackAndNoAds() {
		Online();
		Load(Constants.SCENE_MAIN);
		HashSet<string> first = new HashSet<string>();
		for (int seed = 0; seed < 8; seed++) {
			// The ad shown last closes first, as before any later load in the game.
			Host.RunSeconds(0.2f);
			// Loads one interstitial on each network and gives the loads time to finish before the
			// three requests.
			GM.LoadInterstitial();
			Host.RunSeconds(0.2f);
			UnityEngine.Random.InitState(seed);
			Host.Log.Clear();
			GM.ShowInterstitialAdvertisement();
			GM.ShowInterstitialAdvertisement();
			GM.ShowInterstitialAdvertisement();
			List<string> shown = Host.Log.Where(l => l == AppLovinShown || l == AdMobShown || l == NoAd).ToList();
			Assert.Equal(3, shown.Count);
			// The first two requests use different networks, and the third finds none left and
			// reports it.
			Assert.NotEqual(shown[0], shown[1]);
			Assert.DoesNotContain(NoAd, shown.Take(2));
			Assert.Equal(NoAd, shown[2]);
			first.Add(shown[0]);
		}
		Assert.Equal(2, first.Count);
		// The empty request logs no_inter for level 1.
		Assert.True(Logged("Analytics: no_inter {levelNum=1}"));

		Restart();
		// With no_ads saved before loading, the shop button is hidden, and no load, show or banner
		// call logs anything from any network.
		PlayerPrefsX.SetBool(GameManager.NO_ADS, true);
		Load(Constants.SCENE_MAIN);
		Assert.True(GM.no_ads);
		Assert.False(Find<MenuController>("MenuController").shopButton.gameObject.activeSelf);
		GM.LoadInterstitial();
		Host.RunSeconds(0.2f);
		GM.ShowInterstitialAdvertisement();
		GM.ShowBanner();
		Assert.False(AppLovin.BannerShown);
		Assert.False(Logged("INTERSTITIAL") || Logged("APPLOVIN") || Logged("ADBUDDIZ") || Logged("AppLovin"));
	}

	[Fact]
	public void Job29_EventsReachListenersUntilTheyStop() {
		Online();
		Load(Constants.SCENE_MAIN);
		GM.currLevel = 2;
		// The level scene provides the EventManager instance that StartListening needs.
		Load(Constants.SCENE_LEVEL);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<EventManager>());
		int paused = 0, resumed = 0;
		UnityAction p = () => paused++, r = () => resumed++;
		EventManager.StartListening(EventType.VM_PAUSED, p);
		EventManager.StartListening(EventType.VM_RESUMED, r);
		GM.RequestAdmobRewardedVideo();
		Assert.True(Until(() => GM.IsAdMobRewardedVideoLoaded()));
		// Showing the video fires VM_PAUSED at once, and VM_RESUMED arrives only after two more
		// frames.
		GM.ShowAdMobRewardedVideo();
		Assert.Equal(1, paused);
		Assert.Equal(0, resumed);
		Host.Frames(2);
		Assert.Equal(1, resumed);
		// After StopListening, only the resumed handler keeps counting when both events are
		// triggered.
		EventManager.StopListening(EventType.VM_PAUSED, p);
		EventManager.TriggerEvent(EventType.VM_PAUSED);
		EventManager.TriggerEvent(EventType.VM_RESUMED);
		Assert.Equal(1, paused);
		Assert.Equal(2, resumed);
	}

	[Fact]
	public void Job30_BoundTooltipShowsTextAtPointAndHides() {
		GameObject go = new GameObject("Tooltip");
		// The object is built while inactive, and activating it sets Instance and finds the child
		// Text as TooltipText.
		go.SetActive(false);
		BoundTooltipItem tip = go.AddComponent<BoundTooltipItem>();
		tip.ToolTipOffset = new Vector3(0f, 20f, 0f);
		Text text = new GameObject("Text").AddComponent<Text>();
		text.transform.SetParent(go.transform, false);
		go.SetActive(true);
		Assert.Same(tip, BoundTooltipItem.Instance);
		Assert.Same(text, tip.TooltipText);
		Assert.False(tip.IsActive);
		tip.ShowTooltip("Level 3", new Vector3(100f, 50f, 0f));
		Assert.True(tip.IsActive);
		Assert.Equal("Level 3", text.text);
		// The tooltip is placed at the point plus the offset: (100, 50, 0) + (0, 20, 0) = (100,
		// 70, 0).
		Assert.Equal(new Vector3(100f, 70f, 0f), go.transform.position);
		tip.HideTooltip();
		Assert.False(tip.IsActive);
	}

	[Fact]
	public void Job31_CaptureCapabilitiesResponse() {
		// A null pointer gives no wrapper at all.
		Assert.Null(GetCaptureCapabilitiesResponse.FromPointer(IntPtr.Zero));
		IntPtr ptr = VideoManager.NewGetCaptureCapabilitiesResponse(Status.VALID, true, false, true);
		GetCaptureCapabilitiesResponse res = GetCaptureCapabilitiesResponse.FromPointer(ptr);
		Assert.Equal(Status.VALID, res.GetStatus());
		Assert.True(res.RequestSucceeded());
		NativeVideoCapabilities caps = res.GetData();
		Assert.True(caps.IsCameraSupported() && !caps.IsMicSupported() && caps.IsWriteStorageSupported());
		caps.Dispose();
		res.Dispose();
		Assert.True(res.IsDisposed());
		// Disposing the response frees its native block, so the heap no longer holds the pointer.
		Assert.False(NativeHeap.Holds(ptr));
		// An error status gives a wrapper whose request does not count as succeeded.
		GetCaptureCapabilitiesResponse bad = GetCaptureCapabilitiesResponse.FromPointer(VideoManager.NewGetCaptureCapabilitiesResponse(Status.ERROR_NOT_AUTHORIZED, false, false, false));
		Assert.False(bad.RequestSucceeded());
		bad.Dispose();
	}
}
