using System;
using System.Collections.Generic;
using System.Text;

using Core.Http;

namespace Telrania.Http.Request
{
    public class HttpRequest
    {
        private RequestContent _content;

        /// <summary>
        /// The verb, address and body are fixed at construction; only headers and their values change
        /// afterwards. Without content the request is sent without a body.
        /// </summary>
        public HttpRequest(HttpMethod method, string url, RequestContent content = null)
        {
            HttpMethod = method;
            Url = url;
            Uri = url;
            _content = content;
            // Starts empty; each name maps to a collection so one header can carry several values.
            Headers = new Dictionary<string, ICollection<string>>();
        }

        public HttpRequest(HttpMethod method, string url) : this(method, url, (RequestContent)null)
        {
        }

        /// <summary>
        /// The body is an object turned into text by paramSerializer, or else into a form query.
        /// As in the game's API requests, a GET or a Uri placement appends it to the url as a
        /// query; any other request sends it as a UTF-8 body of contentType. With
        /// ensureSuccessStatusCode a reply outside 2xx counts as a failure.
        /// </summary>
        public HttpRequest(HttpMethod method, string uri, object nonEncodedBody = null,
            RequestPlacement placement = RequestPlacement.Body, Func<object, string> paramSerializer = null,
            string contentType = null, bool ensureSuccessStatusCode = false)
            : this(method, uri, (RequestContent)null)
        {
            EnsureSuccessStatusCode = ensureSuccessStatusCode;
            if (nonEncodedBody == null)
                return;

            Query = paramSerializer != null ? paramSerializer(nonEncodedBody) : UriQueryBuilder.Build(nonEncodedBody, true);
            if (method == HttpMethod.Get || placement == RequestPlacement.Uri)
                Url = UriQueryBuilder.Build(uri, nonEncodedBody, false);
            else
                _content = new RequestContent(Encoding.UTF8.GetBytes(Query), contentType ?? "application/x-www-form-urlencoded", "utf-8");
        }

        public HttpMethod HttpMethod { get; }

        public IDictionary<string, ICollection<string>> Headers { get; }

        /// <summary>
        /// The address sent to, the query included.
        /// </summary>
        public string Url { get; }

        /// <summary>
        /// The address as given, without the body's query.
        /// </summary>
        public string Uri { get; }

        /// <summary>
        /// The body as text; empty when there is none.
        /// </summary>
        public string Query { get; } = string.Empty;

        public bool EnsureSuccessStatusCode { get; }

        public RequestContent Content => _content;
    }
}
