using UnityEngine;

namespace LorviRa.Foundation.Base.MarketFunctionality
{
    /// <summary>
    /// Builds the store URL of a package and leaves opening it to the market.
    /// </summary>
    public abstract class BasicMarketFunctionalityManager : MarketFunctionalityManager
    {
        public abstract string MarketName();

        public abstract long LastAvailableApplicationVersion();

        public void RequestRatingFor(string packageName)
        {
            InternalRequestRatingFor(StorePageURL(packageName));
        }

        public void RequestVisitPage()
        {
            InternalRequestVisitPageFor(StorePageURL(Application.identifier));
        }

        /// <summary>
        /// Android's generic store link, which any installed store answers.
        /// </summary>
        protected virtual string StorePageURL(string packageName)
        {
            return "market://details?id=" + packageName;
        }

        protected abstract void InternalRequestRatingFor(string url);

        protected abstract void InternalRequestVisitPageFor(string url);
    }
}
