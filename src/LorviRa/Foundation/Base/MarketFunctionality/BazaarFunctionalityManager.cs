using LorviRa.Foundation.Base.PlatformFunctionality;
using UnityEngine;

namespace LorviRa.Foundation.Base.MarketFunctionality
{
    /// <summary>
    /// The Bazaar store: its page and its rating are opened through the store's own link.
    /// </summary>
    public class BazaarFunctionalityManager : BasicMarketFunctionalityManager
    {
        public override string MarketName()
        {
            return "Bazaar";
        }

        /// <summary>
        /// The store isn't asked; the installed version is reported, so no newer one is known.
        /// </summary>
        public override long LastAvailableApplicationVersion()
        {
            return ServiceLocator.Find<PlatformFunctionalityManager>().VersionCode();
        }

        protected override string StorePageURL(string packageName)
        {
            return "bazaar://details?id=" + packageName;
        }

        protected override void InternalRequestRatingFor(string url)
        {
            Application.OpenURL(url);
        }

        protected override void InternalRequestVisitPageFor(string url)
        {
            Application.OpenURL(url);
        }
    }
}
