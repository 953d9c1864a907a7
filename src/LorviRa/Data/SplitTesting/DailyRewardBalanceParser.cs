using LorviRa.Foundation.Base.SplitTesting;
using LorviRa.Game.DailyRewardManagement.Base;
using NiceJson;

namespace LorviRa.Data.SplitTesting
{
    /// <summary>
    /// Reads the daily reward part of the remote balance, e.g.
    /// "dailyReward":{"dayAvailabilityHourOffset":6}; the DailyRewardManager built after it gets the
    /// served hour at which a new reward day starts.
    /// </summary>
    public class DailyRewardBalanceParser : BasicRemoteBalanceParser
    {
        protected override void InitialDynamicConfigurers()
        {
            AddConfigurerFor<DailyRewardManager>();
        }

        protected override void InternalParse(JsonNode data)
        {
            Context("dailyReward",
                Context("dayAvailabilityHourOffset",
                    ConfigFor<DailyRewardManager>((manager, value) => manager.SetDayAvailabilityHourOffset((int) value))))
                .ExecuteOn(data);
        }
    }
}
