// Stand-in for Google Mobile Ads (AdMob): there is no ad network here; an ad with an ad unit id loads blank, and showing it writes a line and uses it up.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdSize { SmartBanner }
	public enum AdPosition { Top }
	public enum Gender { Male }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class Reward : EventArgs
	{
		public string Type;
		public double Amount;
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";
		internal readonly List<string> testDevices = new List<string>(), keywords = new List<string>();
		internal readonly Dictionary<string, string> extras = new Dictionary<string, string>();
		internal Gender? gender;
		internal DateTime? birthday;
		internal bool? childDirected;

		public class Builder
		{
			readonly AdRequest request = new AdRequest();
			public Builder AddTestDevice(string deviceId) { request.testDevices.Add(deviceId); return this; }
			public Builder AddKeyword(string keyword) { request.keywords.Add(keyword); return this; }
			public Builder SetGender(Gender gender) { request.gender = gender; return this; }
			public Builder SetBirthday(DateTime birthday) { request.birthday = birthday; return this; }
			public Builder TagForChildDirectedTreatment(bool value) { request.childDirected = value; return this; }
			public Builder AddExtra(string key, string value) { request.extras[key] = value; return this; }
			public AdRequest Build() { return request; }
		}
	}

	public abstract class Ad
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;
		readonly string kind;
		protected string adUnitId;
		bool loaded;

		protected Ad(string kind, string adUnitId) { this.kind = kind; this.adUnitId = adUnitId; }

		// An ad without an ad unit id cannot be requested from any network.
		public void LoadAd(AdRequest request)
		{
			if (string.IsNullOrEmpty(adUnitId))
			{
				if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "no ad unit id" });
				return;
			}
			// Loading completes at once, with OnAdLoaded raised inside this call. The real Google
			// Mobile Ads SDK loads over the network and raises its events later.
			loaded = true;
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Debug.Log("ad shown: " + kind);
			if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
			Started();
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}

		protected virtual void Started() { }
	}

	public class BannerView : Ad
	{
		/// <summary>
		/// Size and position are ignored here and no banner is drawn. The real BannerView shows an
		/// ad at the given position.
		/// </summary>
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base("banner", adUnitId) { }
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd(string adUnitId) : base("interstitial", adUnitId) { }
	}

	public class RewardBasedVideoAd : Ad
	{
		public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
		public event EventHandler<EventArgs> OnAdStarted;
		/// <summary>
		/// This stub never raises OnAdRewarded. The real rewarded video raises it when the viewer
		/// earns the reward.
		/// </summary>
		public event EventHandler<Reward> OnAdRewarded;

		RewardBasedVideoAd() : base("rewarded video", null) { }

		public void LoadAd(AdRequest request, string adUnitId) { this.adUnitId = adUnitId; LoadAd(request); }
		protected override void Started() { if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty); }
	}
}
