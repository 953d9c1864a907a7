/*
 * Stands in for a store integration. It reports application version 0 and the market name "Fake",
 * and its rating and page-visit hooks ignore the URL they are given.
 */
namespace LorviRa.Foundation.Base.MarketFunctionality
{
    public class FakeMarketFunctionalityManager : BasicMarketFunctionalityManager
    {
        #region Synopsis: Public methods
        public override long LastAvailableApplicationVersion()
        {
            return 0;
        }

        public override string MarketName()
        {
            return "Fake";
        }

        protected override void InternalRequestRatingFor(string url)
        {
            
        }

        protected override void InternalRequestVisitPageFor(string url)
        {
            
        }
        #endregion Public methods

    }
}
