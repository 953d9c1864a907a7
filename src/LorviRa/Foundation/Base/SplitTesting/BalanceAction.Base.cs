using NiceJson;

namespace LorviRa.Foundation.Base.SplitTesting
{
    /// <summary>
    /// Untyped base of BalanceAction&lt;T&gt;, so a parse context can hold an action of any type.
    /// </summary>
    public interface BalanceAction
    {
        void Execute(JsonNode data);
    }
}
