/*
 * RemoteBalanceParser whose Parse ignores its JSON input entirely.
 */
using LorviRa.Foundation.Base.SplitTesting;
using NiceJson;

public class RemoteBalanceParserTester : RemoteBalanceParser
{
        public void Parse(JsonNode data, RemoteBalanceParsingManager configManager)
        { }
}
