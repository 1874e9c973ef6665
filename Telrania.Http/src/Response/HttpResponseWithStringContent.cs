/*
 * Extends HttpResponse with the body as a string, set once at construction while status, request
 * and headers go to the base.
 */
using System.Collections.Generic;

using Telrania.Http.Request;

namespace Telrania.Http.Response
{
    public class HttpResponseWithStringContent : HttpResponse
    {
        public HttpResponseWithStringContent(
            int statusCode,
            HttpRequest request,
            IDictionary<string, ICollection<string>> headers,
            string content
        ) : base(statusCode, request, headers)
        {
            Content = content;
        }

        public string Content { get; }
    }
}
