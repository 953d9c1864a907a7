using UnityEngine;

public class VideoAdModel
{
    public enum AdReason
    {
        ExtraTime,
        ExtraEnergy
    }

    private System.Action<AdReason, VideoAdConfig.Provider> onStartAdFunc;
    private System.Action<bool, int> onResultFunc;
    public string sourcePage = string.Empty;
    public VideoAdConfig config = new VideoAdConfig ();

    /// <summary>
    /// Builds a fresh VideoAdData on every read, so changes to the returned object are not kept.
    /// </summary>
    public VideoAdData playerData {
        get { return new VideoAdData(); }
    }

    /// <summary>
    /// Must run before DisplayVideo, which invokes the start callback stored here; returns this for
    /// chaining.
    /// </summary>
    public VideoAdModel Setup (VideoAdConfig adConfig, System.Action<AdReason, VideoAdConfig.Provider> onStartAd)
    {
        this.config = adConfig;
        this.onStartAdFunc = onStartAd;

        return this;
    }

    public void DisplayVideo (AdReason reason, VideoAdConfig.Provider provider, System.Action<bool, int> onResult, string sourcePage)
    {
        // The result callback is stored before the ad starts so OnVideoDisplayed can report back
        // to this caller.
        this.sourcePage = sourcePage;
        this.onResultFunc = onResult;
        this.onStartAdFunc (reason, provider);
    }

    public void OnVideoDisplayed (AdReason reason, bool success, string msg)
    {
        // A failed display reports zero reward and skips the watch counter.
        if (!success) {
            this.onResultFunc (success, 0);
            return;
        }

        Base.gameManager.analyticData.adWatched++;

        // Stays zero for a reason matching neither case; ExtraEnergy, for example, yields
        // config.rewardInEnergy.
        int extraValue = 0;

        switch (reason) {
        case AdReason.ExtraTime:
            extraValue = this.config.rewardInTime;
            break;
        case AdReason.ExtraEnergy:
            extraValue = this.config.rewardInEnergy;
            break;
        }

        this.onResultFunc (success, extraValue);
    }
}
