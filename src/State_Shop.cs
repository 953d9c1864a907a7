/*
 * Game state for the item shop. Start resets the shared timer, raises the notification events,
 * logs the open, shows the shop object and sets up the item page. Update adds frame time to a
 * static timer. Both back paths send a close event and return to the map.
 */
using DG.Tweening;
using NiceJson;
using LorviRa;
using LorviRa.Game;
using LorviRa.Game.DailyRewardManagement.Base;
using LorviRa.Foundation.Base.Logging;
using LorviRa.Foundation.Base.Server;
using LorviRa.Presentation;
using LorviRa.Presentation.Shop;
using LorviRa.Presentation.Shop.Resource;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class State_Shop : GameState
{
    public GameObject itemShopGO;
    /// <summary>
    /// Static, so the time is shared by all instances. ShopTimer rounds it up, for example 2.1
    /// seconds reads as 3.
    /// </summary>
    static float shopTimer = 0;

    public ShopItemsPresenter shopItemPage;

    [Header("Buttons")]
    public Button backButton;

    [Space(10)]
    public UnityEvent onResourceNotifAvailable;
    public UnityEvent onItemsNotifAvailable;

    public static int ShopTimer
    {
        get
        {
            return Mathf.CeilToInt(shopTimer);
        }
    }

    void Start()
    {
        // The shop object stays hidden while notifications and analytics run, and is shown again
        // just before the page is built.
        itemShopGO.gameObject.SetActive(false);
        shopTimer = 0f;

        CheckForNotifications();
        AnalyticsManager.SendShopItemEventAdjust(AnalyticsEventType.ShopItemOpen, null, null, null, null);

        itemShopGO.gameObject.SetActive(true);

        shopItemPage.Setup();
    }

    void CheckForNotifications()
    {
        if (ServiceLocator.Find<GameNotificationCenter>().HasNotification(GameNotificationTags.ShopItem))
            onItemsNotifAvailable.Invoke();

        // The resource notification fires for a pending shop-resource notification or an available
        // daily reward.
        if (ServiceLocator.Find<GameNotificationCenter>().HasNotification(GameNotificationTags.ShopResource) ||
            ServiceLocator.Find<DailyRewardManager>().IsRewardAvailable())
            onResourceNotifAvailable.Invoke();
    }

    public void Back_OnClick()
    {
        Tutorial.Check(Tutorial.ConditionType.Tap, backButton.tag, gameManager.TutorialSequenceNumber);
        AnalyticsManager.SendShopRoomEventAdjust(AnalyticsEventType.ShopItemClose, string.Empty, "Button");
        // Only this button path clears the timer; Back leaves its value as it is.
        shopTimer = 0f;
        ServiceLocator.Find<GameStateTransitionManager>().GoToMap(true);
    }

    public void Update()
    {
        shopTimer += Time.deltaTime;
    }

    public override void Back()
    {
        AnalyticsManager.SendShopRoomEventAdjust(AnalyticsEventType.ShopItemClose, string.Empty, "Back");
        // The close event is sent even when a tutorial popup stops the state from leaving.
        if (gameManager.GetPopupInstance<Popup_Tutorial>() != null)
            return;

        ServiceLocator.Find<GameStateTransitionManager>().GoToMap(true);
    }
}
