using LorviRa.Foundation.Base.Configuration;

namespace LorviRa.Foundation.Base.SplitTesting
{
    /// <summary>
    /// Untyped base of ConfigurerHolder&lt;T&gt;, so holders of different types share one list.
    /// </summary>
    public interface ConfigurerHolder
    {
        Configurer Configurer();
        void RegisterTo(RemoteBalanceParsingManager manager);
    }
}
