/*
 * Hooks around one HTTP exchange: adjust the outgoing request first, then classify the response as
 * a processing result.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace BB.Features.Zuul.Gateway
{
    public interface IGatewayCommunicationMiddleware
    {
        void PrepareRequest(HttpRequestMessage httpRequestMessage);
        Task<GatewayProcessingResult> ProcessResponseAsync(HttpResponseMessage httpResponseMessage);
    }
}
