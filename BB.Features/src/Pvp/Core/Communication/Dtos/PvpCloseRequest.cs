/*
 * Close request payload: an id, on a type that also has the gateway error fields.
 */
using BB.Features.Zuul;

namespace BB.Features.Pvp.Core.Communication.Dtos
{
    internal class PvpCloseRequest : GatewayZuulErrorResponse
    {
        public int id;
    }
}
