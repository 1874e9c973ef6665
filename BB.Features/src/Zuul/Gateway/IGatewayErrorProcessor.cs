/*
 * Maps a nullable gateway error code, session token and request URL to a processing result.
 */
using System.Threading.Tasks;

namespace BB.Features.Zuul.Gateway
{
    public interface IGatewayErrorProcessor
    {
        Task<GatewayProcessingResult> ProcessGatewayErrorAsync(long? errorCode, string sessionToken, string requestUrl);
    }
}
