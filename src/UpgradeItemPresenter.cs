/*
 * Button for one convertor in the upgrade list, showing its icon, its name, one stage marker per
 * upgrade and a notification badge. Setup stores the data and wires the click. The click forwards
 * the convertor, the stage panel and the button's own image to the caller's callback, clears the
 * badge's notification when it was shown, and sends selection analytics.
 */
using System;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;
using LorviRa;

public class UpgradeItemPresenter : Base
{
    public Image icon;
    public LocalText nameTxt;
    public Image notification;
    public Transform StagePointPanel;
    public Transform StagePoint;
    private Action<ConvertorConfig, Transform, Image> func;
    private int currentLevel;
    private ConvertorConfig data;
    private bool notificationStatus;

    public Image baseElementImg { get; set; }

    public void Setup(ConvertorConfig convertor, int level, bool notifAvailable, Action<ConvertorConfig, Transform, Image> callBack)
    {
        baseElementImg = transform.GetComponent<Image>();
        currentLevel = level;
        notificationStatus = notifAvailable;
        func = callBack;
        data = convertor;

        // Adds one stage point per upgrade, and the first level points get their first child
        // shown; for example, level 2 of 4 fills two.
        for (int i = 0; i < data.convertorUpgrades.Count; i++)
        {
            var sp = StagePoint.Clone<Transform>(StagePointPanel);
            icon.sprite = data.icon;
            nameTxt.SetText(data.displayName);

            if (i < currentLevel)
            {
                sp.GetChild(0).gameObject.SetActive(true);
            }
        }

        GetComponent<Button>().onClick.AddListener(delegate{OnClick(data);});

        notification.gameObject.SetActive(notifAvailable);
    }

    void OnClick(ConvertorConfig item)
    {
        Tutorial.Check(Tutorial.ConditionType.ButtonPressed, tag, gameManager.TutorialSequenceNumber);
        func.Invoke(item, StagePointPanel, baseElementImg);

        if (notificationStatus)
        {

            notification.gameObject.SetActive(false);
            // The notification is consumed by convertor id under the ShopUpgrade tag.
            ServiceLocator.Find<GameNotificationCenter>().Consume(GameNotificationTags.ShopUpgrade, data.id.ToString());
            // The price sent is the upgrade at index currentLevel, which is the next one to buy. A
            // fully upgraded convertor sends no event. The source is Notification here and empty
            // in the branch below.
            if (currentLevel < item.convertorUpgrades.Count)
                AnalyticsManager.SendShopUpgradeEventAdjust(AnalyticsEventType.ShopUpgradeSelect, item.convertorUpgrades[currentLevel].convertorItem.price.value.ToString(), "Notification", data.type.ToString(), currentLevel);
        }
        else
        {
            if (currentLevel < item.convertorUpgrades.Count)
                AnalyticsManager.SendShopUpgradeEventAdjust(AnalyticsEventType.ShopUpgradeSelect, item.convertorUpgrades[currentLevel].convertorItem.price.value.ToString(), string.Empty, data.type.ToString(), currentLevel);
        }
    }
}
