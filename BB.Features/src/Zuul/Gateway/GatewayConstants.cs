/*
 * Holds the name of the header that carries the session token.
 */
namespace BB.Features.Zuul.Gateway
{
    public static class GatewayConstants
    {
        public const string SessionTokenHeader = "sessionToken";
    }
}
