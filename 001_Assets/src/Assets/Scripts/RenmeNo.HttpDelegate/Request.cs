/*
 * Performs a blocking HTTP call through one shared client and records the outcome on the Request
 * itself, then invokes the callback on the same thread.
 */
using System;
using System.Net.Http;

namespace RenmeNo.HttpDelegate
{
    /// <summary>
    /// One HTTP call of the SDK. Send does the call and then hands the request,
    /// with its response or its exception, to the callback.
    /// </summary>
    public class Request
    {
        /// <summary>
        /// Shared by every Request, so connections are reused instead of opening a client per call.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        private string method;
        private string uri;
        public Response response;
        public Exception exception;

        public Request(string method, string uri)
        {
            this.method = method;
            this.uri = uri;
        }

        public void Send(Action<Request> callback)
        {
            try
            {
                // The method is upper-cased, so the "get" that StandardRequest passes becomes GET.
                HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method.ToUpperInvariant()), uri);
                using (HttpResponseMessage answer = client.Send(message))
                {
                    string text = answer.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    response = new Response(text);
                    // A non-success status keeps the body in response and also sets exception, so
                    // failure shows in exception, not response.
                    if (!answer.IsSuccessStatusCode)
                    {
                        exception = new HttpRequestException("HTTP " + (int)answer.StatusCode + " " + answer.ReasonPhrase);
                    }
                }
            }
            catch (Exception ex)
            {
                exception = ex;
            }
            if (callback != null)
            {
                callback(this);
            }
        }
    }
}
