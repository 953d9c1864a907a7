using System.Collections.Generic;

namespace LorviRa.Foundation.Base.Server
{
    /// <summary>
    /// Fluent builder of HTTPRequest. The type defaults to GET; each Build gets its own header
    /// dictionary (senders add headers to a built request) and an empty parameter dictionary.
    /// </summary>
    public class HTTPRequestBuilder
    {
        private HTTPRequestType requestType = HTTPRequestType.GET;
        private string url = string.Empty;
        private string body = string.Empty;
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public HTTPRequestBuilder SetType(HTTPRequestType requestType)
        {
            this.requestType = requestType;
            return this;
        }

        public HTTPRequestBuilder SetURL(string url)
        {
            this.url = url;
            return this;
        }

        public HTTPRequestBuilder SetBody(string body)
        {
            this.body = body;
            return this;
        }

        public HTTPRequestBuilder AddHeader(string key, string value)
        {
            headers[key] = value;
            return this;
        }

        public HTTPRequest Build()
        {
            return new HTTPRequest(requestType, url, body, new Dictionary<string, string>(headers),
                new Dictionary<string, string>());
        }
    }
}
