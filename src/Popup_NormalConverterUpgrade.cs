/*
 * Upgrade dialog for a standard convertor that shows either the next upgrade level or the current
 * level. Setup stores the ConvertorData and two caller actions, then ReSetup picks a page from the
 * upgrade state. Each page first hides every button and lock through ResetData, then shows its own
 * controls and raises its UnityEvent. After an equip or upgrade, the caller's action runs and
 * ReSetup redraws from the same ConvertorData, so the action is expected to change that shared
 * object.
 */
using UnityEngine;
using TelreTro;
using DG.Tweening;
using UnityEngine.UI;
using System;
using LorviRa;

public class Popup_NormalConverterUpgrade : GameState
{
    public UpgradeConvertorInfoPresenter convertorInfoPresenter;

    [Space(10f)]
    public Image itemImage;
    public Button upgradeBtn;
    public Button equipBtn;
    public Image lockImage;
    public LocalText lockMessage, costText, convertorName;
    public Button closeButton;

    protected Action equipItemAction, upgradeItemAction;

    private ConvertorData convertorData;
    public UnityEngine.Events.UnityEvent onUpgradePageOpenend, onCurrentPageOpenend, disableSelections, activateSelections;

    public Popup_NormalConverterUpgrade Setup(ConvertorData convertorData, Action equipItemAction, Action upgradeItemAction)
    {
        this.convertorData = convertorData;
        this.equipItemAction = equipItemAction;
        this.upgradeItemAction = upgradeItemAction;

        ReSetup();

        return this;
    }

    /// <summary>
    /// Selections are re-enabled first, so they end up disabled only for a convertor that is fully
    /// upgraded or not upgraded at all.
    /// </summary>
    private void ReSetup()
    {
        activateSelections.Invoke();
        if (convertorData.IsFullyUpgraded())
        {
            GoToCurrentItemPage();
        }
        else
        {
            GoToUpgradePage();
        }
        if (convertorData.IsFullyUpgraded() || convertorData.IsNotUpgraded())
        {
            disableSelections.Invoke();
        }
        if (convertorData.IsNotUpgraded())
        {
            upgradeBtn.GetComponentInChildren<LocalText>().SetText(LocalizationService.Get(111136));
        }
        else
        {
            // On the current-item page, ResetData leaves the upgrade button inactive, so this
            // label lookup must include inactive children.
            upgradeBtn.GetComponentInChildren<LocalText>(true).SetText(LocalizationService.Get(111151));
        }
    }

    public void GoToUpgradePage()
    {
        ResetData();

        // The lock and the disabled upgrade button both follow whether the next upgrade item is
        // available.
        lockMessage.gameObject.SetActive(!convertorData.NextUpgradeItem().IsAvailable());
        lockImage.gameObject.SetActive(!convertorData.NextUpgradeItem().IsAvailable());
        lockMessage.SetFormatetText(convertorData.NextUpgradeItem().minRequiredStage.levelIndex);

        upgradeBtn.gameObject.SetActive(true);
        upgradeBtn.interactable =
            convertorData.NextUpgradeItem().IsAvailable();

        // N0 adds group separators and no decimals, so 12500 shows as "12,500" under an English
        // culture.
        costText.SetText(convertorData.NextUpgradeItem().price.value.ToString("N0"));
        convertorName.SetText(convertorData.NextUpgradeItem().DisplayName);
        itemImage.sprite = convertorData.NextUpgradeItem().icon;
        // The info panel compares the next upgrade level against the current level.
        convertorInfoPresenter.Setup(convertorData.NextUpgradeItem(), convertorData.CurrentLevelItem());

        onUpgradePageOpenend.Invoke();
    }

    public void GoToCurrentItemPage()
    {
        ResetData();

        equipBtn.gameObject.SetActive(true);
        // Equipping is enabled only while the current level item is not already equipped, and the
        // info panel compares it with the item equipped now.
        equipBtn.interactable = 
            !convertorData.CurrentLevelItem().IsEquiped();

        convertorName.SetText(convertorData.CurrentLevelItem().DisplayName);
        itemImage.sprite = convertorData.CurrentLevelItem().icon;
        convertorInfoPresenter.Setup(convertorData.CurrentLevelItem(), convertorData.CurrentEquipedItem());

        onCurrentPageOpenend.Invoke();
    }

    void ResetData()
    {
        lockMessage.gameObject.SetActive(false);
        lockImage.gameObject.SetActive(false);

        upgradeBtn.gameObject.SetActive(false);

        equipBtn.gameObject.SetActive(false);
    }

    public void EquipItem()
    {
        equipItemAction();
        ReSetup();
    }

    public void UpgradeItem()
    {
        upgradeItemAction();
        ReSetup();

        Tutorial.Check(Tutorial.ConditionType.Tap, upgradeBtn.tag, gameManager.TutorialSequenceNumber);

    }

    public void Close_OnClick()
    {
        // This calls base.Back directly, so the close button works even while a tutorial popup is
        // open, and it tags the analytics event "Button" rather than "Back".
        AnalyticsManager.SendShopUpgradeEventAdjust(AnalyticsEventType.ShopUpgradeClose, string.Empty, "Button");
        base.Back();
        Tutorial.Check(Tutorial.ConditionType.Tap, closeButton.tag, gameManager.TutorialSequenceNumber);
    }

    public override void Back()
    {
        // The analytics event is sent even when a tutorial popup then blocks the close.
        AnalyticsManager.SendShopUpgradeEventAdjust(AnalyticsEventType.ShopUpgradeClose, string.Empty,  "Back");
        if(gameManager.GetPopupInstance<Popup_Tutorial>() != null)
        {
            return;
        }
        base.Back();
    }
}
