using Telrania.Http.Request;
using Telrania.Http.Response;
using Core.Http;

using System;
using System.IO;
using HttpClient = System.Net.Http.HttpClient;
using System.Threading;
using System.Threading.Tasks;

namespace Telrania.Http
{
    public interface IHttpService
    {
        /// <summary>
        /// Returns the whole body as text; the token cancels the call.
        /// </summary>
        Task<HttpResponseWithStringContent> GetStringResponseAsync(HttpRequest request, CancellationToken cancellationToken);

        /// <summary>
        /// The methods below never throw: a failure, the cancellation included, comes back inside
        /// the response. configureClient can set the client's timeout and headers before sending.
        /// The forms with method and uri count a status outside 2xx as a failure.
        /// </summary>
        Task<HttpResponse<string>> GetStringResponse(HttpRequest request, CancellationToken cancellationToken = default, Action<HttpClient> configureClient = null);

        Task<HttpResponse<string>> GetStringResponse(HttpMethod method, string uri, object nonEncodedBody = null);

        /// <summary>
        /// The whole body, already read, as a stream from its start.
        /// </summary>
        Task<HttpResponse<Stream>> GetStreamResponse(HttpRequest request, CancellationToken cancellationToken = default, Action<HttpClient> configureClient = null);

        Task<HttpResponse<Stream>> GetStreamResponse(HttpMethod method, string uri, object nonEncodedBody = null);

        Task<HttpResponse<byte[]>> GetByteArrayResponse(HttpRequest request, CancellationToken cancellationToken = default, Action<HttpClient> configureClient = null);
    }
}
