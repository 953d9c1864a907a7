// Stand-in for the Tapsell SDK's TapsellSDK namespace (not Tapsell's code): a plain stand-in; every ad request is answered with an ad, and a shown ad finishes rewarded, each on the next frame (a test may switch both off).
using System;
using UnityEngine;
using UnityEngine.StandIn;

namespace TapsellSDK
{
    [Serializable]
    public class TapsellAd
    {
        public string adId;
        public string zoneId;
    }

    [Serializable]
    public class TapsellError
    {
        public string error;
    }

    [Serializable]
    public class TapsellAdFinishedResult
    {
        public string adId;
        public string zoneId;
        public bool completed;
        public bool rewarded;
    }

    public class TapsellShowOptions
    {
        public const int ROTATION_LOCKED_LANDSCAPE = 2;
        public const int ROTATION_UNLOCKED = 3;

        public bool backDisabled;
        public bool immersiveMode;
        public int rotationMode = ROTATION_UNLOCKED;
        public bool showDialog;
    }

    public static class Tapsell
    {
        private static Action<TapsellAdFinishedResult> rewardListener;
        private static int adCount;

        /// <summary>The stand-in's own switch (not Tapsell's API): false answers every request with "no ad available".</summary>
        public static bool StandInAdAvailable = true;

        /// <summary>The stand-in's own switch (not Tapsell's API): false ends every shown ad skipped (not completed, not rewarded).</summary>
        public static bool StandInAdCompleted = true;

        public static void initialize(string key)
        {
        }

        public static string getVersion()
        {
            return "4.0.0 (stand-in)";
        }

        public static void setDebugMode(bool debug)
        {
        }

        public static void setPermissionHandlerConfig(int permissionHandlerConfig)
        {
        }

        public static void setRewardListener(Action<TapsellAdFinishedResult> listener)
        {
            rewardListener = listener;
        }

        /// <summary>Answers on the next frame with a fresh ad for the zone.</summary>
        public static void requestAd(string zoneId, bool cached, Action<TapsellAd> onAdAvailable, Action<string> onNoAdAvailable,
            Action<TapsellError> onError, Action<string> onNoNetwork, Action<TapsellAd> onExpiring)
        {
            if (!StandInAdAvailable)
            {
                Host.NextFrame(() => onNoAdAvailable?.Invoke(zoneId));
                return;
            }
            var ad = new TapsellAd { adId = "stand-in-ad-" + ++adCount, zoneId = zoneId };
            Host.NextFrame(() => onAdAvailable?.Invoke(ad));
        }

        /// <summary>The ad plays: on the next frame the reward listener hears whether it was completed and rewarded.</summary>
        public static void showAd(TapsellAd ad, TapsellShowOptions showOptions)
        {
            Debug.Log("[Tapsell stand-in] showing ad " + ad.adId + " of zone " + ad.zoneId);
            var result = new TapsellAdFinishedResult { adId = ad.adId, zoneId = ad.zoneId, completed = StandInAdCompleted, rewarded = StandInAdCompleted };
            Host.NextFrame(() => rewardListener?.Invoke(result));
        }
    }
}
