/*
 * Pairs a per-entity config action with a dynamic configurer. Execute captures the JSON node and
 * queues the action on that configurer instead of running it right away.
 */
using System;
using LorviRa.Foundation.Base.Configuration;
using NiceJson;

namespace LorviRa.Foundation.Base.SplitTesting
{
    public class BalanceAction<T> : BalanceAction
    {
        public Action<T, JsonNode> action;
        public DynamicConfigurer<T> configurer;
        public void Execute(JsonNode data)
        {
            configurer.AddConfigAction(e =>
            {
                action.Invoke(e, data);
            });
        }
    }
}
