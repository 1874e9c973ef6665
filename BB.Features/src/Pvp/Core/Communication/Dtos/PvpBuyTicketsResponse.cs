/*
 * Ticket purchase response: the gateway error fields plus a list of features.
 */
using BB.Features.Zuul;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Pvp.Core.Communication.Dtos
{
    internal class PvpBuyTicketsResponse : GatewayZuulErrorResponse
    {
        public FeatureDto[] features;
    }
}
