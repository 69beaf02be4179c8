// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): an ad loads on a later frame,
// and fails with "offline" when Host.HttpBase is null (no internet); Show plays a blank ad, raising
// its events in the SDK's order. RewardBasedVideoAd.NextOutcome (set by a test) says whether the
// player watches the next video to its end (rewarded) or skips it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public readonly List<string> TestDevices = new List<string>();
		public readonly Dictionary<string, string> Extras = new Dictionary<string, string>();
		public bool? TagForChildDirectedTreatment { get; private set; }

		public class Builder {
			readonly AdRequest request = new AdRequest();

			public Builder TagForChildDirectedTreatment(bool tag) {
				request.TagForChildDirectedTreatment = tag;
				return this;
			}

			public Builder AddExtra(string key, string value) {
				request.Extras[key] = value;
				return this;
			}

			public Builder AddTestDevice(string deviceId) {
				request.TestDevices.Add(deviceId);
				return this;
			}

			public AdRequest Build() {
				return request;
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message { get; set; }
	}

	public class Reward : EventArgs {
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	// Declared by GameManager, which never makes one.
	public class BannerView {
	}

	// What the ad types share: one load at a time (a second LoadAd meanwhile is ignored), completed on a later frame.
	public abstract class AdBase {
		bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		protected void Load() {
			PluginRunner.Later(() => {
				loaded = Host.HttpBase != null;
				if (loaded) Raise(OnAdLoaded);
				else if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "offline" });
			}, this);
		}

		public bool IsLoaded() {
			return loaded;
		}

		// Opens the loaded ad; the player closes it on a later frame, after watched() has run.
		protected void Play(Action started, Action watched) {
			if (!loaded) return;
			loaded = false;
			Raise(OnAdOpening);
			started();
			PluginRunner.Later(() => {
				watched();
				Raise(OnAdClosed);
			});
		}

		protected void Raise(EventHandler<EventArgs> e) {
			if (e != null) e(this, EventArgs.Empty);
		}
	}

	// Used once, as the SDK's: after it has been shown or destroyed, LoadAd loads nothing.
	public class InterstitialAd : AdBase {
		bool used;

		public InterstitialAd(string adUnitId) {
		}

		public void LoadAd(AdRequest request) {
			if (!used) Load();
		}

		public void Show() {
			if (IsLoaded()) used = true;
			Play(() => { }, () => { });
		}

		public void Destroy() {
			used = true;
		}
	}

	public class RewardBasedVideoAd : AdBase {
		public enum Outcome { Watched, Skipped }
		public static Outcome NextOutcome = Outcome.Watched;
		class Session {
			public RewardBasedVideoAd instance = new RewardBasedVideoAd();
		}

		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;

		public static RewardBasedVideoAd Instance {
			get { return PluginRunner.State<Session>().instance; }
		}

		public void LoadAd(AdRequest request, string adUnitId) {
			Load();
		}

		public void Show() {
			Play(() => Raise(OnAdStarted), () => {
				if (NextOutcome == Outcome.Watched && OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "Reward", Amount = 1 });
			});
		}
	}
}
