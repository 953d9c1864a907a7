/*
 * One leaderboard row that prints rank, nickname and points, and tints its background and rank
 * image green when the row belongs to the local player.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorviRa.Presentation.PvP
{
    public class PvpLeaderboardItem : MonoBehaviour
    {
        [System.Serializable]
        public struct LeaderboardItem
        {
            public string playerId;
            public int rank;
            public string nickName;
            public int point;
        }

        public Text rankText;
        public Text userNameText;
        public Text chefHatText;
        public Image backgroundImage;
        public Image rankImage;

        public void Init(LeaderboardItem item, bool isUser)
        {
            // Ranks are zero-based in the data, so rank 0 is shown as 1.
            rankText.SetText((item.rank + 1).ToString());
            userNameText.SetText(item.nickName);
            chefHatText.SetText(item.point.ToString());

            // Rows with isUser false keep whatever colors the prefab has.
            if (isUser)
            {
                backgroundImage.color = new Color(0.623f, 1f, 0.384f, 1f);
                rankImage.color = new Color(0.623f, 1f, 0.384f, 1f);
            }
        }
    }
}
