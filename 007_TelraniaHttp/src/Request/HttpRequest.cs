using System.Collections.Generic;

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
            _content = content;
            // Starts empty; each name maps to a collection so one header can carry several values.
            Headers = new Dictionary<string, ICollection<string>>();
        }

        public HttpMethod HttpMethod { get; }

        public IDictionary<string, ICollection<string>> Headers { get; }

        public string Url { get; }

        public RequestContent Content => _content;
    }
}
