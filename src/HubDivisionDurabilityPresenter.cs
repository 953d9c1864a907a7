/*
 * Fills a league panel from the user's league data and sends a repair request when its button is
 * pressed. Setup reads the league config for the platform sprite and description, then reads the
 * league info for the gem and gold reward labels. The repair result arrives elsewhere as an HTTP
 * event, and the callback given here only logs a fixed message.
 */
using UnityEngine;
using UnityEngine.UI;
using LorviRa.Game.PvP;
using LorviRa.Foundation.Base.Logging;
using Network;
using LorviRa.Data.Configuration;
using TelreTro;
using LorviRa.Presentation.PvP;

public class HubDivisionDurabilityPresenter : MonoBehaviour
{

    public LocalText durabilityStatusLabel;
    public Image platform;


    public Text rewardGem;
    public Text rewardGold;

    public HubDivisionDurabilityPresenter Setup(PvpUserLeagueData data)
    {
        SetData(data);
        return this;
    }

    public void OnClickMaintenanceButton()
    {
        NetworkHttpObject httpObj = new NetworkHttpObject();
        httpObj.SendRepairKitchenRequest(()=>{
            SceneServices.inGameMessageLogger.Log("تعمیر انجام نشد!!");
        });
    }

    void SetData(PvpUserLeagueData data)
    {
        LeagueConfig leagueConfig = SceneServices.leagueDatabase.GetById(data.leagueId);
        if (leagueConfig != null)
        {
            platform.sprite = leagueConfig.image;
            durabilityStatusLabel.SetText(leagueConfig.description);
        }
        // Any failure while looking up the league info is caught and logged with the league id.
        // The reward labels then keep their previous text and setup still ends normally.
        try
        {
            LeagueInfo leagueInfo = SceneServices.pvpBaseDataManager.GetLeagueInfoById(data.leagueId);
            rewardGem.SetText(leagueInfo.promotionGemReward.ToString());
            rewardGold.SetText(leagueInfo.matchWinCoinReward.ToString());
        }
        catch (System.Exception e)
        {
            Debug.LogError("PvpBaseDataManager league not found: leagueId is " + data.leagueId + " , " + e);
            
        }

    }


}
