/*
 * Gateway error body; a null resultCode means the gateway sent no code.
 */
#pragma warning disable 649

namespace BB.Features.Zuul
{
    public class GatewayZuulErrorResponse
    {
        public long? resultCode;
    }
}
