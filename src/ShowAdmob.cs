/*
 * Persistent AdMob wrapper. Awake keeps the first instance alive across scene loads and destroys
 * later copies. Start attaches logging handlers to the SDK's shared rewarded-video object and
 * requests the first interstitial. Other scenes call ShowBigBanner through Instance, which shows
 * the interstitial only once it has loaded. Banner, interstitial and rewarded video all take their
 * targeting from createAdRequest. The event handlers only print a decoded message, so ad events,
 * rewards included, change no game state.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class ShowAdmob: MonoBehaviour
{
	// sử dụng Singleton
	private static ShowAdmob mInstance = null;
	/// <summary>
	/// Falls back to a scene search when Awake has not yet stored an instance, and returns null if
	/// no ShowAdmob exists.
	/// </summary>
	public static ShowAdmob Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(ShowAdmob)) as ShowAdmob;
			}
			return mInstance;
		}
	}

	/// <summary>
	/// Null until RequestShowSmallBanner runs, so ShowSmallBanner depends on that call having
	/// happened first.
	/// </summary>
	private BannerView bannerView; // banner admod nho
	/// <summary>
	/// Created in Start through RequestShowBigBanner. ShowBigBanner dereferences it, so it cannot
	/// be shown before Start has run.
	/// </summary>
	private InterstitialAd interstitial; // banner admod tu dong nho
	public RewardBasedVideoAd rewardBasedVideo;

	public string banerUnitId;
	public string interUnitId;

	// sử dụng Singleton
	void Awake()

	{

		// Unity's bool conversion of an Object is also false for a destroyed instance, so a new
		// copy can take over if the first one was destroyed.
		if (mInstance)

		{

			Destroy(this.gameObject);

		}
		
		else

		{

			mInstance = this;
			
			// Keeps the ad objects and their handler subscriptions alive when
			// Application.LoadLevel switches scenes.
			DontDestroyOnLoad(this.gameObject); // don't destroy khi load level

		}

	}

	void Start()
	{
		// The SDK's RewardBasedVideoAd.Instance is one shared object, and the handlers below are
		// attached to it once, here.
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;

		// Called when an ad request has successfully loaded.
		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		// Called when an ad request failed to load.
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		// Called when an ad is shown.
		rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
		// Called when the ad starts to play.
		rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		// Called when the user should be rewarded for watching a video.
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		// Called when the ad is closed.
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		// Called when the ad click caused the user to leave the application.
		rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
		// Starts loading the first interstitial as soon as the manager exists, so it may be ready
		// by the time a scene calls ShowBigBanner.
		this.RequestShowBigBanner ();
	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Builds a top smart banner; banerUnitId is set in the inspector, as interUnitId is.
	/// </summary>
	public void RequestShowSmallBanner() {
		// Each call replaces bannerView with a new top smart banner. The handlers are attached
		// before LoadAd so that load events are not missed.
		bannerView = new BannerView(banerUnitId, AdSize.SmartBanner, AdPosition.Top);
		bannerView.OnAdLoaded += this.HandleAdLoaded;
		//		// Called when an ad request failed to load.
		bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
		//		// Called when an ad is clicked.
		bannerView.OnAdOpening += this.HandleAdOpened;
		//		// Called when the user returned from the app after an ad click.
		bannerView.OnAdClosed += this.HandleAdClosed;
		//		// Called when the ad click caused the user to leave the application.
		bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;


		bannerView.LoadAd(createAdRequest());
	}

	public void RequestShowBigBanner() {
		// Same order for the interstitial: the handlers are attached before LoadAd. Only this
		// method creates the interstitial object that ShowBigBanner uses.
		interstitial = new InterstitialAd(interUnitId);
		interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
		interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
		interstitial.OnAdOpening += this.HandleInterstitialOpened;
		interstitial.OnAdClosed += this.HandleInterstitialClosed;
		interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;
		interstitial.LoadAd(createAdRequest());
	}

	// Returns an ad request with custom ad targeting.
	private AdRequest createAdRequest()
	{
		// A fresh request is built on each call. It registers the simulator and one decoded device
		// id as test devices, adds a decoded keyword and extra, sets a fixed gender and birthday,
		// and marks the request as not child-directed.
		return new AdRequest.Builder()
			.AddTestDevice(AdRequest.TestDeviceSimulator)
				.AddTestDevice (EncryptManager.getInstance().decode("X1ldcFNlWV9XeiYSLCwqBVdhXVtbdlFnV1EuASQUKi4="))
			.AddKeyword(EncryptManager.getInstance().decode("CAkCJg=="))
				.SetGender(Gender.Male)
			.SetBirthday(new DateTime(1985, 1, 1))
			.TagForChildDirectedTreatment(false)
			.AddExtra(EncryptManager.getInstance().decode("DAcDLBUPDQ8="), EncryptManager.getInstance().decode("VipccyEW"))
			.Build();
	}

	public void RequestRewardBasedVideo()
	{
		// The rewarded unit id is decoded here rather than read from the inspector fields that the
		// banner and interstitial use.
		string adUnitId = EncryptManager.getInstance().decode("JiY8BjUEMCkhBzUfJiwwESIHLjorHCURPC0rHDEZKy0gHCYUMD0hCjMPJiwwCyICKg==");
		rewardBasedVideo.LoadAd(createAdRequest(), adUnitId);
	}

	// sử dụng hàm khi neo vào level
	public void ShowBigBanner() {
		// IsLoaded stays false until the load started by RequestShowBigBanner completes, and it is
		// also false if that load failed; in both cases only a message is printed.
		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
		} else {
			print (EncryptManager.getInstance().decode("JgYbJhUjGwEbKgY8TwEcYwk/G0gdJgY0FkgWJhN+"));
		}
	}

	public void ShowSmallBanner() {
		bannerView.Show();
	}

	public void ShowRewardBasedVideo()
	{
		// Same check for rewarded video, which must first have been loaded through
		// RequestRewardBasedVideo.
		if (rewardBasedVideo.IsLoaded())
		{
			rewardBasedVideo.Show();
		}
		else
		{
			print (EncryptManager.getInstance().decode("PQ0YIhU0TwoOMAI0Tx4GJwI/TwkLYw4jTwYAN0ciCgkLOkcpChxB"));
		}
	}

	#region Banner callback handlers
	public void HandleAdLoaded(object sender, EventArgs args)
	{
		MonoBehaviour.print (EncryptManager.getInstance().decode("JwkBJws1LgwjLAY0CgxPJhE1ARxPMQIzCgEZJgN+"));
	}

	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		// args.Message carries the SDK's failure reason, which is appended to the logged text.
		MonoBehaviour.print (EncryptManager.getInstance().decode("JwkBJws1KQkGLwI0Owc9JgQ1Bh4KAgNwCh4KLRNwHQ0MJg4mCgxPNA4kB0gCJhQjDg8KeUc=") + args.Message);
	}

	public void HandleAdOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print(EncryptManager.getInstance().decode("JwkBJws1LgwgMwI+CgxPJhE1ARxPMQIzCgEZJgM="));
	}

	void HandleAdClosing(object sender, EventArgs args)
	{
		MonoBehaviour.print(EncryptManager.getInstance().decode("JwkBJws1LgwsLwgjBgYIYwImCgYbYxU1DA0GNQI0"));
	}

	public void HandleAdClosed(object sender, EventArgs args)
	{
		MonoBehaviour.print(EncryptManager.getInstance().decode("JwkBJws1LgwsLwgjCgxPJhE1ARxPMQIzCgEZJgM="));
	}

	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		MonoBehaviour.print(EncryptManager.getInstance().decode("JwkBJws1LgwjJgEkLhgfLw4zDhwGLAlwCh4KLRNwHQ0MJg4mCgw="));
	}

	#endregion

	#region Interstitial callback handlers

	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		MonoBehaviour.print(EncryptManager.getInstance().decode("JwkBJws1JgYbJhUjGwEbKgY8IwcOJwI0Tw0ZJgkkTxoKIAI5GQ0LbQ=="));
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print(EncryptManager.getInstance().decode("JwkBJws1JgYbJhUjGwEbKgY8KQkGLwI0OwcjLAY0Tw0ZJgkkTxoKIAI5GQ0LYxA5GwBPLgIjHAkIJl1w") + args.Message);
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print(EncryptManager.getInstance().decode("JwkBJws1JgYbJhUjGwEbKgY8IBgKLQI0Tw0ZJgkkTxoKIAI5GQ0L"));
	}

	void HandleInterstitialClosing(object sender, EventArgs args)
	{
		MonoBehaviour.print(EncryptManager.getInstance().decode("JwkBJws1JgYbJhUjGwEbKgY8LAQAMA4+CEgKNQI+G0gdJgQ1Bh4KJw=="));
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		MonoBehaviour.print(EncryptManager.getInstance().decode("JwkBJws1JgYbJhUjGwEbKgY8LAQAMAI0Tw0ZJgkkTxoKIAI5GQ0L"));
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		MonoBehaviour.print(EncryptManager.getInstance().decode("JwkBJws1JgYbJhUjGwEbKgY8Iw0JNyYgHwQGIAYkBgcBYwImCgYbYxU1DA0GNQI0"));
	}
	#endregion

	#region RewardBasedVideo callback handlers

	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		MonoBehaviour.print(EncryptManager.getInstance().decode("JwkBJws1PQ0YIhU0LQkcJgMGBgwKLCs/DgwKJ0c1GQ0BN0ciCgsKKhE1C0Y="));
	}

	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print(EncryptManager.getInstance().decode("JwkBJws1PQ0YIhU0LQkcJgMGBgwKLCExBgQKJzM/IwcOJ0c1GQ0BN0ciCgsKKhE1C0gYKhM4TwUKMBQxCA1VYw==") + args.Message);
	}

	public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print(EncryptManager.getInstance().decode("JwkBJws1PQ0YIhU0LQkcJgMGBgwKLCggCgYKJ0c1GQ0BN0ciCgsKKhE1Cw=="));
	}

	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
		MonoBehaviour.print(EncryptManager.getInstance().decode("JwkBJws1PQ0YIhU0LQkcJgMGBgwKLDQkDhobJgNwCh4KLRNwHQ0MJg4mCgw="));
	}

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		MonoBehaviour.print(EncryptManager.getInstance().decode("JwkBJws1PQ0YIhU0LQkcJgMGBgwKLCQ8ABsKJ0c1GQ0BN0ciCgsKKhE1Cw=="));
	}

	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		// Reward supplies the ad unit's configured type and amount. They are only logged; nothing
		// is granted here.
		string type = args.Type;
		double amount = args.Amount;
		MonoBehaviour.print(EncryptManager.getInstance().decode("JwkBJws1PQ0YIhU0LQkcJgMGBgwKLDU1GAkdJwI0Tw0ZJgkkTxoKIAI5GQ0LYwE/HUg=") + amount.ToString() + EncryptManager.getInstance().decode("Tw==") + type);
	}

	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
		MonoBehaviour.print(EncryptManager.getInstance().decode("JwkBJws1PQ0YIhU0LQkcJgMGBgwKLCs1CRwuMxc8BgsONw4/AUgKNQI+G0gdJgQ1Bh4KJw=="));
	}
	#endregion
}
