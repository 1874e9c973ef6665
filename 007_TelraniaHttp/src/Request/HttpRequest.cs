using System.Collections.Generic;

namespace Telrania.Http.Request
{
    public class HttpRequest
    {
        private RequestContent _content;

        /// <summary>
        /// The verb and address are fixed at construction; only headers and their values change
        /// afterwards.
        /// </summary>
        public HttpRequest(HttpMethod method, string url)
        {
            HttpMethod = method;
            Url = url;
            // Starts empty; each name maps to a collection so one header can carry several values.
            Headers = new Dictionary<string, ICollection<string>>();
        }

        public HttpMethod HttpMethod { get; }

        public IDictionary<string, ICollection<string>> Headers { get; }

        public string Url { get; }

        public RequestContent Content => _content;
    }
}
