/*
 * Response to an arena purchase: game status, match connection fields, multiplier, missing points,
 * features and balance, on top of the gateway error response fields.
 */
using BB.Features.Pvp.Core.Communication.Models;

namespace BB.Features.Pvp.Core.Communication.Dtos
{
    internal class PvpArenaPurchaseResponse : Zuul.GatewayZuulErrorResponse
    {
        public PvpGameStatus status;
        public string gameId;
        public string accessToken;
        public string gameServerUrl;
        public PvpMultiplierDto multiplier;
        public int missingPoints;
        public FeaturedSystem.Dto.FeatureDto[] features;
        public int balance;
    }
}
