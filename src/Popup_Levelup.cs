/*
 * Level-up reward popup. Setup sends an analytics event and shows the gem reward when there is
 * one, otherwise the coin reward. Claiming closes the popup and passes true and the level data to
 * the callback; backing out passes false and null.
 */
using UnityEngine;
using TelreTro;
using UnityEngine.UI;
using LorviRa;

public class Popup_Levelup : GameState
{
    public Image coinImage;
    public Image gemImage;
    public LocalText amountText;
    public Button claimBtn;
   
    private UserSystemConfig.Level data;
    private System.Action<bool, UserSystemConfig.Level> callbackFunc;
    
    public void Setup(UserSystemConfig.Level userLevelData, System.Action<bool, UserSystemConfig.Level> callback)
    {
        data = userLevelData;
        callbackFunc = callback;
        AnalyticsManager.SendLevelUpEventAdjust(AnalyticsEventType.LevelUp,$"{data.coinReward}_{data.gemReward}");
        if (data.gemReward > 0)
        {
            amountText.SetText(data.gemReward.ToString());
            gemImage.gameObject.SetActive(true);
            coinImage.gameObject.SetActive(false);
        }
        else
        {
            amountText.SetText(data.coinReward.ToString());
            gemImage.gameObject.SetActive(false);
            coinImage.gameObject.SetActive(true);
        }
        
        claimBtn.onClick.AddListener(() => { Claim_OnClickk(); });
    }

    public void Claim_OnClickk()
    {
        AnalyticsManager.SendLevelUpEventAdjust(AnalyticsEventType.LevelUpConfirm,$"{data.coinReward}_{data.gemReward}");
        Tutorial.Check(Tutorial.ConditionType.ButtonPressed, claimBtn.tag, gameManager.TutorialSequenceNumber);
        // Calls the base Back directly, so the tutorial guard in the override does not block
        // claiming.
        base.Back();
        callbackFunc.Invoke(true,data);
    }
    
    public override void Back()
    {
        // Backing out is ignored while a tutorial popup is open, and the callback is not called.
        if (gameManager.GetPopupInstance<Popup_Tutorial>() != null)
            return;

        base.Back();
        callbackFunc.Invoke(false,null);
    }
}
