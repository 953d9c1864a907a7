/*
 * Defines a daily reward as something granted by one Apply call.
 */
namespace LorviRa.Game.DailyRewardManagement.Base
{
    public interface DailyReward
    {
        void Apply();
    }
}
