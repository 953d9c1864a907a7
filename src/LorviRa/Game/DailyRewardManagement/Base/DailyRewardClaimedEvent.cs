/*
 * Game event carrying the claimed reward together with its position, as the index of its
 * collection and its index within that collection.
 */
namespace LorviRa.Game.DailyRewardManagement.Base
{
    public class DailyRewardClaimedEvent : GameEvent
    {
        public readonly int collectionIndex;
        public readonly int rewardIndex;
        public readonly DailyReward dailyReward;

        public DailyRewardClaimedEvent(int collectionIndex, int rewardIndex, DailyReward dailyReward)
        {
            this.collectionIndex = collectionIndex;
            this.rewardIndex = rewardIndex;
            this.dailyReward = dailyReward;
        }
    }
}
