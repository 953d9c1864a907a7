// Stand-in for the Tapligh SDK's TaplighInterface, LoadErrorStatus and AdResult (not Tapligh's code): a plain stand-in; a load is answered with an ad and a shown ad gives its reward, each on the next frame (a test may switch both off).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

public enum LoadErrorStatus
{
    NO_INTERNET_ACCSSES,
    NO_AD_READY
}

public enum AdResult
{
    AD_VIDEO_CLOSED_AFTER_FULL_VIEW,
    AD_VIDEO_CLOSED_ON_VIEW
}

public class TaplighInterface
{
    private static TaplighInterface instance;
    private bool initialized;
    private int tokenCount;
    private readonly Dictionary<string, string> loadedTokens = new Dictionary<string, string>();

    public Action<string, string> OnLoadReadyListener;
    public Action<string, LoadErrorStatus> OnLoadErrorListener;
    public Action<AdResult, string> OnAdListener;
    public Action<string> OnRewardReadyListener;

    /// <summary>The stand-in's own switch (not Tapligh's API): false answers every load with NO_AD_READY.</summary>
    public static bool StandInAdAvailable = true;

    /// <summary>The stand-in's own switch (not Tapligh's API): false closes every shown ad before its end, with the reward "0".</summary>
    public static bool StandInAdCompleted = true;

    public static TaplighInterface Instance
    {
        get { return instance ?? (instance = new TaplighInterface()); }
    }

    public void InitializeTapligh(string token)
    {
        initialized = true;
    }

    public bool IsInitializeDone()
    {
        return initialized;
    }

    /// <summary>On the next frame the unit has an ad ready, with a fresh token.</summary>
    public void LoadAd(string unit)
    {
        if (!StandInAdAvailable)
        {
            Host.NextFrame(() => OnLoadErrorListener?.Invoke(unit, LoadErrorStatus.NO_AD_READY));
            return;
        }
        string token = "stand-in-token-" + ++tokenCount;
        loadedTokens[unit ?? string.Empty] = token;
        Host.NextFrame(() => OnLoadReadyListener?.Invoke(unit, token));
    }

    /// <summary>The unit's ad plays: on the next frame the ad is reported closed, with the reward "1" after a full view and "0" otherwise.</summary>
    public void ShowAd(string unit)
    {
        loadedTokens.TryGetValue(unit ?? string.Empty, out string token);
        loadedTokens.Remove(unit ?? string.Empty);
        Debug.Log("[Tapligh stand-in] showing ad of unit " + unit);
        Host.NextFrame(() =>
        {
            OnAdListener?.Invoke(StandInAdCompleted ? AdResult.AD_VIDEO_CLOSED_AFTER_FULL_VIEW : AdResult.AD_VIDEO_CLOSED_ON_VIEW, token);
            OnRewardReadyListener?.Invoke(StandInAdCompleted ? "1" : "0");
        });
    }
}

