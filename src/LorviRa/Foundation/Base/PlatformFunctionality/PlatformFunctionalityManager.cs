namespace LorviRa.Foundation.Base.PlatformFunctionality
{
    public interface PlatformFunctionalityManager : Service
    {
        /// <summary>
        /// The build number of the installed application, sent to servers as "client-version".
        /// </summary>
        int VersionCode();
    }
}
