/*
 * Plays rewarded video ads from Tapsell or Tapligh and reports the outcome through a
 * bool-and-string callback. Start initializes both SDKs. ShowVideoAd stores the caller's callback
 * and asks the chosen network for an ad. If that network reports an error, it falls back to the
 * other one. A shown ad's reward result reaches the callback through the SDK listeners. If both
 * networks fail, a notification popup is shown and the callback gets both error texts. Analytics
 * events labelled by provider and reason are sent at each outcome.
 */
using System;
using TelreTro;
using LorviRa;
using LorviRa.Foundation.Base.Logging;
using TapsellSDK;
using UnityEngine;

public class VideoAdManager : Base
{
	[Serializable]
	private class TapsellValidationResult
	{
		public bool valid;
	}

	/// <summary>
	/// Holds the callback of the latest ShowVideoAd call; the reward listeners read it only when an
	/// ad finishes, so a newer request replaces the target of an older one.
	/// </summary>
	private Action<bool, string> callbackFunc;

	private string TapsellInitializeId => "YOUR_TAPSELL_APP_KEY";

	private string TapsellAdZone => "YOUR_TAPSELL_ZONE_EXTRA_TIME";

	private string TaplighInitializeId => "YOUR_TAPLIGH_TOKEN";

	/// <summary>
	/// Initializes both SDKs so their listeners exist before ShowVideoAd is first called.
	/// </summary>
	public void Start()
	{
		Initialize();
	}

	public void Initialize()
	{
		TapsellInitialize();
		TaplighInitialize();
	}

	/// <summary>
	/// provider is the integer value of VideoAdConfig.Provider: 0 or below answers false at once
	/// with an empty message, 1 starts with Tapsell, 2 with Tapligh, and larger values match no
	/// case and request nothing.
	/// </summary>
	public void ShowVideoAd(VideoAdModel.AdReason reason, int provider, Action<bool, string> callback)
	{
		callbackFunc = callback;
		if (provider <= (int)VideoAdConfig.Provider.Null)
		{
			callbackFunc(arg1: false, arg2: string.Empty);
			return;
		}
		switch (provider)
		{
		case (int)VideoAdConfig.Provider.Tapsell:
			// If Tapsell fails, Tapligh is tried for the same reason; only the second error picks
			// the popup, and the callback gets both texts joined, e.g. "Tapsell: No Ad Available |
			// NO_INTERNET_ACCSSES".
			TapsellRequestAd(reason, delegate(string tapsellError)
			{
				Debug.Log("Tapsell: " + tapsellError);
				// The label is "Retry" for ExtraTime and "Energy" for any other reason.
				AnalyticsManager.SendAdEventAdjust(AnalyticsEventType.AdNoAd, (reason != VideoAdModel.AdReason.ExtraTime) ? "Energy" : "Retry", "Tapsell");
				TaplighRequestAd(reason, delegate(string taplighError)
				{
					Debug.Log("Tapligh: " + taplighError);
					// Compares against the enum's name, which is also the literal string Tapsell's
					// no-network callback passes, so one check serves both branches.
					if (taplighError == LoadErrorStatus.NO_INTERNET_ACCSSES.ToString())
					{
						ServiceLocator.Find<InGameMessageLogger>().Log(KitchenManagerUtility.GetNoInternetMessage());
						gameManager.OpenPopup<Popup_Notification>().Setup(KitchenManagerUtility.GetNoInternetMessage());
						AnalyticsManager.SendAdEventAdjust(AnalyticsEventType.AdNoConection, (reason != VideoAdModel.AdReason.ExtraTime) ? "Energy" : "Retry", "Tapligh");
					}
					else
					{
						gameManager.OpenPopup<Popup_Notification>().Setup(KitchenManagerUtility.GetVideoNotReadyMessage());
						AnalyticsManager.SendAdEventAdjust(AnalyticsEventType.AdNoAd, (reason != VideoAdModel.AdReason.ExtraTime) ? "Energy" : "Retry", "Tapligh");
					}
					callback(arg1: false, arg2: tapsellError + " | " + taplighError);
				});
			});
			break;
		case (int)VideoAdConfig.Provider.Tapligh:
			// Same flow as the Tapsell branch with the order swapped: Tapligh first, Tapsell as
			// the fallback whose error decides the popup.
			TaplighRequestAd(reason, delegate(string taplighError)
			{
				Debug.Log("Tapligh: " + taplighError);
				AnalyticsManager.SendAdEventAdjust(AnalyticsEventType.AdNoAd, (reason != VideoAdModel.AdReason.ExtraTime) ? "Energy" : "Retry", "Tapligh");
				TapsellRequestAd(reason, delegate(string tapsellError)
				{
					Debug.Log("Tapsell: " + tapsellError);
					if (tapsellError == LoadErrorStatus.NO_INTERNET_ACCSSES.ToString())
					{
						ServiceLocator.Find<InGameMessageLogger>().Log(KitchenManagerUtility.GetNoInternetMessage());
						gameManager.OpenPopup<Popup_Notification>().Setup(KitchenManagerUtility.GetNoInternetMessage());
						AnalyticsManager.SendAdEventAdjust(AnalyticsEventType.AdNoConection, (reason != VideoAdModel.AdReason.ExtraTime) ? "Energy" : "Retry", "Tapsell");
					}
					else
					{
						gameManager.OpenPopup<Popup_Notification>().Setup(KitchenManagerUtility.GetVideoNotReadyMessage());
						AnalyticsManager.SendAdEventAdjust(AnalyticsEventType.AdNoAd, (reason != VideoAdModel.AdReason.ExtraTime) ? "Energy" : "Retry", "Tapsell");
					}
					callback(arg1: false, arg2: tapsellError + " | " + taplighError);
				});
			});
			break;
		}
	}

	/// <summary>
	/// Maps the reason to a Tapsell zone; any reason other than ExtraTime or ExtraEnergy yields an
	/// empty string.
	/// </summary>
	private string TapsellAdUnit(VideoAdModel.AdReason adReason)
	{
		string result = string.Empty;
		switch (adReason)
		{
		case VideoAdModel.AdReason.ExtraTime:
			result = "YOUR_TAPSELL_ZONE_EXTRA_TIME";
			break;
		case VideoAdModel.AdReason.ExtraEnergy:
			result = "YOUR_TAPSELL_ZONE_EXTRA_ENERGY";
			break;
		}
		return result;
	}

	private void TapsellInitialize()
	{
		Tapsell.initialize(TapsellInitializeId);
		Debug.Log("Tapsell Version: " + Tapsell.getVersion());
		Tapsell.setDebugMode(debug: true);
		Tapsell.setPermissionHandlerConfig(1);
		// Registered once for all requests. Success requires both completed and rewarded, and the
		// message is the result serialized to JSON.
		Tapsell.setRewardListener(delegate(TapsellAdFinishedResult result)
		{
			if (result.completed && result.rewarded)
			{
				AnalyticsManager.SendAdEventAdjust(AnalyticsEventType.AdComplete, null, "Tapsell");
				AnalyticsManager.SendFirstTimeEventAdjust(AnalyticsEventType.FlagFirstAdFinished, "Tapsell");
			}
			else
			{
				AnalyticsManager.SendAdEventAdjust(AnalyticsEventType.AdIncomplete, null, "Tapsell");
			}
			callbackFunc(result.completed && result.rewarded, JsonUtility.ToJson(result));
		});
	}

	private void TapsellRequestAd(VideoAdModel.AdReason reason, Action<string> onError)
	{
		// An available ad is shown at once in locked landscape with a dialog. Each failure kind
		// reaches onError with its own text. The last callback repeats the same request with the
		// same onError.
		Tapsell.requestAd(TapsellAdUnit(reason), false, delegate(TapsellAd result)
		{
			Debug.Log("Tapsell: Action: onAdAvailable");
			TapsellShowOptions tapsellShowOptions = new TapsellShowOptions();
			tapsellShowOptions.backDisabled = false;
			tapsellShowOptions.immersiveMode = false;
			tapsellShowOptions.rotationMode = TapsellShowOptions.ROTATION_LOCKED_LANDSCAPE;
			tapsellShowOptions.showDialog = true;
			Tapsell.showAd(result, tapsellShowOptions);
		}, delegate
		{
			onError("Tapsell: No Ad Available");
		}, delegate(TapsellError error)
		{
			onError("Tapsell: " + error.error);
		}, delegate
		{
			// Must equal LoadErrorStatus.NO_INTERNET_ACCSSES.ToString() for ShowVideoAd's
			// no-internet check to match Tapsell failures.
			onError("NO_INTERNET_ACCSSES");
		}, delegate(TapsellAd result)
		{
			TapsellRequestAd(reason, onError);
		});
	}

	private string TaplighAdUnit(VideoAdModel.AdReason adReason)
	{
		string result = string.Empty;
		switch (adReason)
		{
		case VideoAdModel.AdReason.ExtraTime:
			result = "YOUR_TAPLIGH_UNIT_EXTRA_TIME";
			break;
		case VideoAdModel.AdReason.ExtraEnergy:
			result = "YOUR_TAPLIGH_UNIT_EXTRA_ENERGY";
			break;
		}
		return result;
	}

	private void TaplighInitialize()
	{
		// These listeners only log; TaplighRequestAd replaces the load and reward listeners with
		// closures tied to each request.
		TaplighInterface.Instance.OnLoadReadyListener = delegate(string unit, string token)
		{
			Debug.Log("Tapligh.OnLoadReadyListener: " + unit + "|" + token);
		};
		TaplighInterface.Instance.OnLoadErrorListener = delegate(string unit, LoadErrorStatus error)
		{
			Debug.Log("Tapligh.OnLoadErrorListener: " + unit + "|" + error);
		};
		TaplighInterface.Instance.OnAdListener = delegate(AdResult result, string token)
		{
			Debug.Log("Tapligh.OnAdListener: " + result + "|" + token);
		};
		TaplighInterface.Instance.OnRewardReadyListener = delegate(string reward)
		{
			Debug.Log("Tapligh.OnRewardReadyListener: " + reward);
		};
		TaplighInterface.Instance.InitializeTapligh(TaplighInitializeId);
		Debug.Log("Tapligh SDK Initialized : " + TaplighInterface.Instance.IsInitializeDone());
	}

	private void TaplighRequestAd(VideoAdModel.AdReason reason, Action<string> onError)
	{
		// Shared by the listeners below: load-ready stores the token, and the reward listener
		// later passes it to callbackFunc.
		string resultToken = string.Empty;
		TaplighInterface.Instance.OnLoadErrorListener = delegate(string unit, LoadErrorStatus error)
		{
			onError(error.ToString());
		};
		TaplighInterface.Instance.OnLoadReadyListener = delegate(string unit, string token)
		{
			TaplighInterface.Instance.ShowAd(unit);
			resultToken = token;
		};
		TaplighInterface.Instance.OnRewardReadyListener = delegate(string reward)
		{
			Debug.Log("Tapligh.OnRewardReadyListener: " + reward);
			// A reward string of exactly "1" counts as rewarded; any other value reports false.
			if (reward == "1")
			{
				AnalyticsManager.SendAdEventAdjust(AnalyticsEventType.AdComplete, (reason != VideoAdModel.AdReason.ExtraTime) ? "Energy" : "Retry", "Tapligh");
				AnalyticsManager.SendFirstTimeEventAdjust(AnalyticsEventType.FlagFirstAdFinished, "Tapligh");
			}
			else
			{
				AnalyticsManager.SendAdEventAdjust(AnalyticsEventType.AdIncomplete, (reason != VideoAdModel.AdReason.ExtraTime) ? "Energy" : "Retry", "Tapligh");
			}
			callbackFunc(reward == "1", resultToken);
		};
		// Listeners are assigned before loading so that this request's closures handle the load
		// result and reward.
		TaplighInterface.Instance.LoadAd(TaplighAdUnit(reason));
	}

	[Console("Test", "Video")]
	public static void TestVideoAd(int provider)
	{
		gameManager.videoAdManager.ShowVideoAd(VideoAdModel.AdReason.ExtraTime, provider, delegate(bool success, string msg)
		{
			Debug.Log("Test Video Ad: success = " + success + " msg = " + msg);
		});
	}
}
