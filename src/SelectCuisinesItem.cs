/*
 * One region entry on the cuisines page. It shows the region's flag, title and notification badge,
 * and grays out the flag when the player hasn't unlocked the region. On click it passes the region
 * to the callback given at setup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SelectCuisinesItem : Base
{
    public Image flagImage;
    public Image notificationIcon;
    public TelreTro.LocalText title;
    private RegionConfig data;
    private Action<RegionConfig> callbackFunc;

    public SelectCuisinesItem Setup(RegionConfig region, bool notifAvailable, Action<RegionConfig> callback)
    {
        callbackFunc = callback;
        data = region;
        flagImage.sprite = region.flagImage;
        if (!IsRegionUnlocked(region))
        {
            flagImage.material = gameManager.grayScaleMaterial;
        }

        notificationIcon.gameObject.SetActive(notifAvailable);
        title.SetText(region.DisplayName);
        return this;
    }

    bool IsRegionUnlocked(RegionConfig region)
    {
        // A region that is missing from the player's list counts as locked.
        var regionRef = gameManager.player.regions.Find(x => x.regionRef.id == region.id);
        if (regionRef != null && regionRef.isUnlocked)
        {
            return true;
        }

        return false;
    }

    public void OnClick()
    {
        // Locked regions still invoke the callback; OnSelectRegion in the popup is what rejects
        // them.
        callbackFunc(data);
        Tutorial.Check(Tutorial.ConditionType.ButtonPressed, tag, gameManager.TutorialSequenceNumber);
    }
}
