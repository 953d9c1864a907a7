/*
 * Bundles what describes one HTTP request: its type, URL, body, and the maps of headers and
 * parameters.
 */
using System.Collections.Generic;

namespace LorviRa.Foundation.Base.Server
{
    public struct HTTPRequest
    {
        public readonly HTTPRequestType requestType;
        public readonly string url;
        public readonly string body;
        /// <summary>
        /// Readonly fixes only the references: the dictionaries themselves stay mutable by anyone
        /// holding them, and the constructor accepts null.
        /// </summary>
        public readonly Dictionary<string, string> headers;
        public readonly Dictionary<string, string> parameters;

        public HTTPRequest(HTTPRequestType requestType, string url, string body, Dictionary<string, string> headers, Dictionary<string, string> parameters)
        {
            this.requestType = requestType;
            this.url = url;
            this.body = body;
            this.headers = headers;
            this.parameters = parameters;
        }
    }
}
