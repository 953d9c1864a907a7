/*
 * Request methods for HTTPRequestBuilder.SetType; a builder starts with GET.
 */
namespace LorviRa.Foundation.Base.Server
{
    public enum HTTPRequestType
    {
        GET,
        POST
    }
}
