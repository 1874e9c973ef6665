/*
 * Gateway error response that adds one string error field to GatewayZuulErrorResponse.
 */
namespace BB.Features.Zuul
{
    public class GenericZuulErrorResponse : GatewayZuulErrorResponse
    {
        public string error;
    }
}
