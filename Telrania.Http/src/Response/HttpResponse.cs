/*
 * Holds a response's status code, the request that produced it and its headers, all fixed at
 * construction; a subclass adds string content.
 */
using System.Collections.Generic;

using Telrania.Http.Request;

namespace Telrania.Http.Response
{
    public class HttpResponse
    {
        private readonly HttpRequest _request;

        private IDictionary<string, ICollection<string>> _headers;

        public HttpResponse(
            int statusCode,
            HttpRequest request,
            IDictionary<string, ICollection<string>> headers
        )
        {
            StatusCode = statusCode;
            _request = request;
            _headers = headers;
        }

        /// <summary>
        /// A plain int, so codes missing from the HttpStatusCode enum still fit.
        /// </summary>
        public int StatusCode { get; }

        public HttpRequest Request => _request;

        /// <summary>
        /// Returns the dictionary passed in, so changes made through it show here.
        /// </summary>
        public IDictionary<string, ICollection<string>> Headers => _headers;
    }
}
