// Stand-in for the Fyber ad service (FyberPlugin, FyberPlugin.Internal). A rewarded-video request
// answers on a later frame with an ad, or with none when the host said so; Ad.Start plays it:
// AdStarted on the next frame, AdFinished VideoSeconds of game time later, with the outcome the
// host set (finished by default, closed early, or error).
using System;
using FyberPlugin.Internal;
using UnityEngine;

namespace FyberPlugin
{
	public class Fyber
	{
		public static Fyber With(string appId) { return new Fyber(); }

		public Fyber WithManualPrecaching() { return this; }

		public Fyber WithSecurityToken(string securityToken) { return this; }

		public Settings Start() { return new Settings(); }
	}

	public class Settings
	{
		public Settings NotifyUserOnCompletion(bool notify) { return this; }
	}

	public enum AdFormat { REWARDED_VIDEO }

	public enum AdStatus { OK, Error }

	public class AdResult
	{
		public AdStatus Status { get; internal set; }
		public string Message { get; internal set; }
	}

	public class RequestError
	{
	}

	public class VirtualCurrencyResponse
	{
	}

	public class VirtualCurrencyErrorResponse
	{
	}

	public class VirtualCurrencyRequester
	{
	}

	public static class CacheManager
	{
		public static void StartPrecaching() { }
	}

	public static class FyberCallback
	{
		public static event Action<string> NativeError;
		public static event Action<VirtualCurrencyErrorResponse> VirtualCurrencyError;
		public static event Action<VirtualCurrencyResponse> VirtualCurrencySuccess;
		public static event Action<AdFormat> AdNotAvailable;
		public static event Action<Ad> AdAvailable;
		public static event Action<RequestError> RequestFail;
		public static event Action<AdResult> AdFinished;
		public static event Action<Ad> AdStarted;

		internal static void Answer(Ad ad)
		{
			if (ad == null) AdNotAvailable?.Invoke(AdFormat.REWARDED_VIDEO);
			else AdAvailable?.Invoke(ad);
		}

		internal static void Started(Ad ad) { AdStarted?.Invoke(ad); }

		internal static void Finished(AdResult result) { AdFinished?.Invoke(result); }
	}

	public class RewardedVideoRequester
	{
		public static RewardedVideoRequester Create() { return new RewardedVideoRequester(); }

		public void Request()
		{
			bool none = AdNetwork.noAdOnNextRequest;
			AdNetwork.noAdOnNextRequest = false;
			Engine.Schedule(() =>
			{
				Console.WriteLine("ads: " + (none ? "no video available" : "video ready"));
				FyberCallback.Answer(none ? null : new Ad());
			});
		}
	}

	public class Ad
	{
		public void Start()
		{
			AdOutcome outcome = AdNetwork.nextOutcome;
			AdNetwork.nextOutcome = AdOutcome.Finish;
			Console.WriteLine("ads: video playing");
			Engine.Schedule(() => FyberCallback.Started(this));
			Engine.Schedule(() =>
			{
				Console.WriteLine("ads: video " + outcome.ToString().ToLowerInvariant());
				FyberCallback.Finished(new AdResult
				{
					Status = outcome == AdOutcome.Error ? AdStatus.Error : AdStatus.OK,
					Message = outcome == AdOutcome.Close ? "CLOSE_ABORTED" : outcome == AdOutcome.Error ? "ERROR" : "CLOSE_FINISHED"
				});
			}, AdNetwork.VideoSeconds);
		}
	}
}

namespace FyberPlugin.Internal
{
	public enum AdOutcome { Finish, Close, Error }

	/// <summary>What the ad network does next, as the host's "ads" command sets it: each setting is
	/// used once, by the next request (no ad) or the next video played (its outcome).</summary>
	public static class AdNetwork
	{
		internal const float VideoSeconds = 3f;
		internal static bool noAdOnNextRequest;
		internal static AdOutcome nextOutcome;

		public static void NoAdOnNextRequest() { noAdOnNextRequest = true; }

		public static void NextVideoEnds(AdOutcome outcome) { nextOutcome = outcome; }

		internal static void Reset()
		{
			noAdOnNextRequest = false;
			nextOutcome = AdOutcome.Finish;
		}
	}
}
