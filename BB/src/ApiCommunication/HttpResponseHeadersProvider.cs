/*
 * Collects an HTTP response's headers into one list, with the message headers first and then the
 * content headers when the response has content. HttpClient keeps these two header sets in
 * separate collections.
 */
using System.Collections.Generic;
using System.Net.Http;
using Core.Http;

namespace BB.ApiCommunication
{
    public class HttpResponseHeadersProvider : IHttpResponseHeadersProvider
    {
        public IEnumerable<KeyValuePair<string, IEnumerable<string>>> GetHeaders(HttpResponseMessage message)
        {
            var headers = new List<KeyValuePair<string, IEnumerable<string>>>(message.Headers);
            if (message.Content != null)
            {
                headers.AddRange(message.Content.Headers);
            }
            return headers;
        }
    }
}
