/*
 * Provides the ad-provider interface on top of the Fyber SDK. Start initializes the SDK with
 * manual precaching, and VideoRequest asks for a rewarded video and starts precaching. SDK events
 * arriving through FyberCallback set or clear the held ad. Errors, unavailable ads and failed
 * requests broadcast "OnVideoproviderFailed" so the owning Ads component can rotate providers. A
 * finished video triggers a new request, reports its outcome and resumes the music paused at
 * playback.
 */
using UnityEngine;
using FyberPlugin;

public class Fyberads : MonoBehaviour , IAds {

	public static string FYBER_CLOSE_MSG = "CLOSE_ABORTED";
	private const string securityToken = "YOUR_FYBER_SECURITY_TOKEN";
	private const string appId = "YOUR_FYBER_APP_ID";
	private const string customCurrencyName = "Lives";
	private const string currencyId = "lives";
	private const string placementId = "1";
	private const string userId = "user1";
	
	private VirtualCurrencyRequester virtualCurrencyRequester;
	private Ad rewardedVideoAd;
	private Settings settings;

	private AudioManager m_audio;
	/// <summary>
	/// Looks up the AudioManager lazily and caches it; the lookup repeats while none is found.
	/// </summary>
	private AudioManager audio {
		get {
			if (!m_audio) {
				m_audio = FindObjectOfType<AudioManager> ();
			}
			return m_audio;
		}
	}

	public bool isVideoPlayable {
		get { return rewardedVideoAd != null; }
	}

	void OnEnable()
	{
		// Each handler added here is removed in OnDisable, so a disabled component stops receiving
		// SDK events.
		FyberCallback.NativeError += OnNativeExceptionReceivedFromSDK;
		FyberCallback.VirtualCurrencyError += OnCurrencyErrorResponse;
		FyberCallback.VirtualCurrencySuccess += OnCurrencyResponse;
		FyberCallback.AdNotAvailable += OnAdNotAvailable;
		FyberCallback.AdAvailable += OnAdAvailable;
		FyberCallback.RequestFail += OnRequestFail;
		FyberCallback.AdFinished += OnAdFinished;
		FyberCallback.AdStarted += OnAdStarted;      
	}

	void OnDisable()
	{
		FyberCallback.NativeError -= OnNativeExceptionReceivedFromSDK;
		FyberCallback.VirtualCurrencyError -= OnCurrencyErrorResponse;
		FyberCallback.VirtualCurrencySuccess -= OnCurrencyResponse;
		FyberCallback.AdNotAvailable -= OnAdNotAvailable;
		FyberCallback.AdAvailable -= OnAdAvailable;
		FyberCallback.RequestFail -= OnRequestFail;
		FyberCallback.AdFinished -= OnAdFinished;
		FyberCallback.AdStarted -= OnAdStarted;
	}

	// Use this for initialization
	void Start ()
	{
		settings = Fyber.With(appId).WithManualPrecaching().WithSecurityToken(securityToken).Start().NotifyUserOnCompletion(false);
	}

	public void VideoRequest()
	{
		RewardedVideoRequester.Create().Request();
        CacheManager.StartPrecaching();
    }

	public void PlayVideo()
	{
		if(rewardedVideoAd != null)
		{
			rewardedVideoAd.Start ();
			audio.PauseBGM ();
			// Clearing the ad at once makes isVideoPlayable false, so the same ad cannot be
			// started twice.
			rewardedVideoAd = null;
		}
		else
		{
			HasFailed ();
			Messenger.Broadcast ("OnVideoNotStarted");
		}
	}

	void HasFailed(){
		Messenger.Broadcast ("OnVideoproviderFailed");
	}

	private void OnRequestFail(RequestError error)
	{
		HasFailed ();
	}
	
	public void OnNativeExceptionReceivedFromSDK(string message)
	{
		HasFailed ();
	}
	
	private void OnAdNotAvailable(AdFormat adFormat)
	{
		rewardedVideoAd = null;
		HasFailed ();
	}

	public void OnAdAvailable(Ad ad)
	{
		rewardedVideoAd = ad;
	}

	private void OnAdStarted(Ad ad)
	{
		rewardedVideoAd = null;
	}
	
	private void OnAdFinished(AdResult result)
	{
		// Starts fetching the next video before the outcome is reported.
		VideoRequest ();
		if(result.Status == AdStatus.Error || result.Message == FYBER_CLOSE_MSG)
		{
			// An error reports 1 and a close with the abort message reports 2; if both hold, the
			// error wins and 1 is sent.
			int finishedBefore = result.Status == AdStatus.Error ? 1 : 2;
			Messenger<int>.Broadcast("OnVideoNotFinished",finishedBefore);
		}else{
			Messenger.Broadcast("OnVideoFinished");
		}
		audio.ResumeBGM ();
	}

	public void OnCurrencyResponse(VirtualCurrencyResponse response)
	{
	}

	public void OnCurrencyErrorResponse(VirtualCurrencyErrorResponse vcsError)
	{
	}

	public string ProviderName()
	{
		return "Fyber";
	}
}
