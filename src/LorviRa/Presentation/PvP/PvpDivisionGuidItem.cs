/*
 * One row of the league guide. Init copies a DivisionItem's values into the row's Text and Image
 * fields, turning the numbers into strings.
 */
using LorviRa.Game.PvP;
using UnityEngine;
using UnityEngine.UI;

namespace LorviRa.Presentation.PvP
{
    public class PvpDivisionGuidItem : MonoBehaviour
    {
        /// <summary>
        /// Plain data carrier filled by Popup_PvpDivisionGuide. The rewards and match count come
        /// from the league's settings, and divisionNumber comes from its leagueId.
        /// </summary>
        public struct DivisionItem
        {
            public string divisionTitle;
            public int gemRewardValue;
            public int coinRewardValue;
            public int matchCountValue;
            public int divisionNumber;
            public Sprite platformImage;
        }

        public Text divisionTitle;
        [Space(10)]
        public Text gemRewardValue;
        public Text coinRewardValue;
        public Text matchCountValue;
        [Space(10)]
        public Image platformImage;
        [Space(10)]
        public Text divisionNumber;

        public void Init(DivisionItem item)
        {
            divisionTitle.SetText(item.divisionTitle);
            gemRewardValue.SetText(item.gemRewardValue.ToString());
            coinRewardValue.SetText(item.coinRewardValue.ToString());
            matchCountValue.SetText(item.matchCountValue.ToString());
            platformImage.sprite = item.platformImage;
            divisionNumber.SetText(item.divisionNumber.ToString());
        }
    }
}
