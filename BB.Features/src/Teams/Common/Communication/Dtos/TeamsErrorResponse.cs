/*
 * Base for teams responses, adding an optional numeric code to the gateway error response.
 */
using BB.Features.Zuul;

namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamsErrorResponse : GatewayZuulErrorResponse {
        public int? code;
    }
}
