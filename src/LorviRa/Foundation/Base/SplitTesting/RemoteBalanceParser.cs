using NiceJson;

namespace LorviRa.Foundation.Base.SplitTesting
{
    /// <summary>
    /// Reads its part of the remote balance data and hands configurers to the manager. Created by
    /// type name, so implementations need a public parameterless constructor.
    /// </summary>
    public interface RemoteBalanceParser
    {
        void Parse(JsonNode data, RemoteBalanceParsingManager manager);
    }
}
