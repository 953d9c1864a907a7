/*
 * Draws the user's league progress as a filled bar with relegation and promotion markers. Setup
 * fills the match labels and places the two markers along the bar at their point thresholds. It
 * then colors the bar by where the win count falls and tweens the fill to the win ratio.
 */
using DG.Tweening;

using LorviRa.Game.PvP;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;

namespace LorviRa.Presentation.PvP
{
    public class HubDivisionLeaguePresenter : MonoBehaviour
    {
        public LocalText relegationNumberLabel;
        public LocalText promotionNumberLabel;
        public LocalText leagueMatchNumber;
        public LocalText remainingMatch;

        public GameObject relegationBar;
        public GameObject promotionBar;

        [Header("Bar Colors")]
        public Color relegationColor;
        public Color stayingColor;
        public Color promotionColor;

        [Space(10f)]
        public Image fillingBarIamge;

        public float emptyOffset = 0.02f;

        public HubDivisionLeaguePresenter Setup(PvpUserLeagueData userLeagueData)
        {
            leagueMatchNumber.SetText(userLeagueData.leagueMatchNumber.ToString());
            // Remaining matches are total minus played; for example, 10 - 7 gives 3.
            remainingMatch.SetFormatetText(new object[] { userLeagueData.leagueMatchNumber - userLeagueData.userMatchDone });
            
            LeagueInfo leagueInfo = SceneServices.pvpBaseDataManager.GetLeagueInfoById(userLeagueData.leagueId);
            SetupLeaugeBars(userLeagueData, leagueInfo);
            relegationNumberLabel.SetText(leagueInfo.relegationPoint.ToString());
            promotionNumberLabel.SetText(leagueInfo.promotionPoint.ToString());

            fillingBarIamge.color = GetBarColor(userLeagueData, leagueInfo);
            // Fill is wins over total matches, floored at emptyOffset so the bar never looks
            // empty. For example, 3 wins of 10 gives 0.3, while 0 wins gives 0.02 with the default
            // offset. DOFillAmount then animates to that value over one second.
            float ratio = Mathf.Max(emptyOffset, (float)userLeagueData.userMatchWon / (float)userLeagueData.leagueMatchNumber);
            fillingBarIamge.DOFillAmount(ratio, 1f);
            

            return this;
        }

        void SetupLeaugeBars( PvpUserLeagueData userLeagueData, LeagueInfo leagueInfo ) {

            Vector3[] corners = new Vector3[4];
            // World corners come back as bottom-left, top-left, top-right, bottom-right, so
            // indices 0 and 3 span the bar's bottom edge.
            fillingBarIamge.rectTransform.GetWorldCorners(corners);

            float relRatio = (float)leagueInfo.relegationPoint / (float)userLeagueData.leagueMatchNumber;
            float promRatio = (float)leagueInfo.promotionPoint / (float)userLeagueData.leagueMatchNumber;

            SetPositionFor(relegationBar, corners, relRatio);
            SetPositionFor(promotionBar, corners, promRatio);
        }

        void SetPositionFor(GameObject bar, Vector3[] corners, float ratio) {
            float width = corners[3].x - corners[0].x;
            var pos = bar.transform.position;
            // The marker's x is set at the threshold's share of the bar width. With edges at 100
            // and 500 and a ratio of 0.4, x becomes 400 * 0.4 + 100 = 260; y and z keep their
            // values.
            pos.x = width * ratio + corners[0].x;
            bar.transform.position = pos;
        }
        Color GetBarColor(PvpUserLeagueData userLeagueData, LeagueInfo leagueInfo) {
            Color col = Color.white;
            // With relegation 4 and promotion 8, 3 wins gives the relegation color, 8 or more
            // gives the promotion color, and 4 to 7 gives the staying color.
            if (userLeagueData.userMatchWon < leagueInfo.relegationPoint)
            {
                col = relegationColor;
            }
            else if (userLeagueData.userMatchWon >= leagueInfo.promotionPoint)
            {
                col = promotionColor;
            }
            else
            {
                col = stayingColor;
            }
            return col;
        }
    }
}
