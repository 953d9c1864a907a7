namespace LorviRa.Foundation.Unity.PlatformFunctionality
{
    /// <summary>
    /// Registered as a service at start; nothing reads from it.
    /// </summary>
    public class AndroidDeviceInformation : Service
    {
    }
}
