using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LorviRa.Foundation.Base.Configuration;
using LorviRa.Foundation.Base.Server;
using UnityEngine;

namespace LorviRa.Foundation.Unity.Server
{
    /// <summary>
    /// Sends requests over HTTP. The request runs off the main thread and its callback is
    /// delivered on the main thread, in a frame of the hidden runner object.
    /// </summary>
    public class UnityServerConnection : ServerConnection
    {
        private static readonly HttpClient client = new HttpClient {Timeout = Timeout.InfiniteTimeSpan};

        private float timeOut;
        private UnityServerConnectionRunner runner;

        public UnityServerConnection()
        {
            ServiceLocator.Find<ConfigurationManager>().Configure(this);
        }

        /// <summary>
        /// In seconds; zero or less means no time limit, as with UnityWebRequest.timeout.
        /// </summary>
        public void SetTimeOut(float timeOut)
        {
            this.timeOut = timeOut;
        }

        public void Request(HTTPRequest request, Action<string> onSuccess, Action<string> onFailure)
        {
            var reply = Send(request, timeOut);
            Runner().Deliver(reply, () =>
            {
                if (reply.Result.succeeded)
                    onSuccess(reply.Result.text);
                else
                    onFailure(reply.Result.text);
            });
        }

        private UnityServerConnectionRunner Runner()
        {
            if (runner == null)
            {
                var runnerObject = new GameObject("UnityServerConnection");
                UnityEngine.Object.DontDestroyOnLoad(runnerObject);
                runner = runnerObject.AddComponent<UnityServerConnectionRunner>();
            }
            return runner;
        }

        /// <summary>
        /// Never throws: a failed, timed-out or non-2xx request gives succeeded false with the
        /// server's reply text, or a description of the error when there is none.
        /// </summary>
        private static async Task<(bool succeeded, string text)> Send(HTTPRequest request, float timeOut)
        {
            using (var cancellation = new CancellationTokenSource())
            {
                if (timeOut > 0)
                    cancellation.CancelAfter(TimeSpan.FromSeconds(timeOut));
                try
                {
                    using (var message = CreateMessage(request))
                    using (var response = await client.SendAsync(message, cancellation.Token).ConfigureAwait(false))
                    {
                        var text = await response.Content.ReadAsStringAsync(cancellation.Token).ConfigureAwait(false);
                        if (response.IsSuccessStatusCode)
                            return (true, text);
                        if (string.IsNullOrEmpty(text))
                            text = string.Format("HTTP {0} {1}", (int) response.StatusCode, response.ReasonPhrase);
                        return (false, text);
                    }
                }
                catch (OperationCanceledException)
                {
                    return (false, string.Format("Request to {0} timed out after {1} seconds", request.url, timeOut));
                }
                catch (Exception e)
                {
                    return (false, e.Message);
                }
            }
        }

        /// <summary>
        /// Parameters go into the query string; the body is sent with POST only. A URL without a
        /// scheme gets "http://", as UnityWebRequest does.
        /// </summary>
        private static HttpRequestMessage CreateMessage(HTTPRequest request)
        {
            var url = new StringBuilder(request.url.Contains("://") ? request.url : "http://" + request.url);
            if (request.parameters != null)
            {
                var separator = request.url.Contains("?") ? '&' : '?';
                foreach (var parameter in request.parameters)
                {
                    url.Append(separator).Append(Uri.EscapeDataString(parameter.Key)).Append('=')
                        .Append(Uri.EscapeDataString(parameter.Value ?? string.Empty));
                    separator = '&';
                }
            }

            var message = new HttpRequestMessage(
                request.requestType == HTTPRequestType.POST ? HttpMethod.Post : HttpMethod.Get, url.ToString());
            if (request.requestType == HTTPRequestType.POST)
                message.Content = new StringContent(request.body ?? string.Empty, Encoding.UTF8);
            if (request.headers != null)
            {
                foreach (var header in request.headers)
                {
                    if (header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        if (message.Content != null)
                            message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(header.Value);
                    }
                    else
                        message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            return message;
        }
    }
}
