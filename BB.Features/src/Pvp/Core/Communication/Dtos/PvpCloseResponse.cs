/*
 * Close response: the gateway error fields plus the returned features.
 */
using BB.Features.Zuul;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Pvp.Core.Communication.Dtos
{
    internal class PvpCloseResponse : GatewayZuulErrorResponse
    {
        public FeatureDto[] features;
    }
}
