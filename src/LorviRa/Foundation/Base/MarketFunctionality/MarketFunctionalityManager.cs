namespace LorviRa.Foundation.Base.MarketFunctionality
{
    /// <summary>
    /// The app store the game is published on.
    /// </summary>
    public interface MarketFunctionalityManager : Service
    {
        string MarketName();

        long LastAvailableApplicationVersion();

        /// <summary>
        /// Opens the store's rating for the given package.
        /// </summary>
        void RequestRatingFor(string packageName);

        /// <summary>
        /// Opens this game's page in the store.
        /// </summary>
        void RequestVisitPage();
    }
}
