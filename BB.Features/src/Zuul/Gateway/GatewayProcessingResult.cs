/*
 * Outcomes of processing a gateway exchange, from token refresh to missing session token.
 */
namespace BB.Features.Zuul.Gateway
{
    public enum GatewayProcessingResult
    {
        TokenRefreshed,
        NoError,
        ResponsePassed,
        ResponsePassedWithNoInfoFromGateway,
        MissingSessionToken,
    }
}
