/*
 * Lobby state for the event: balance, end date as a long, theme, the player's stats and profile,
 * arenas, progress, tutorial flag and multiplier, pending refunds, event status and two feature
 * lists.
 */
using BB.Features.Zuul;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Duel.Communication.Dtos;

namespace BB.Features.Pvp.Core.Communication.Dtos
{
    internal class PvpGetLobbyResponse : GatewayZuulErrorResponse
    {
        public int balance;
        public long endDate;
        public string themeName;
        public PvpUserStatisticDto stats;
        public PvpUserProfileDto profile;
        public PvpArenaDto[] arenas;
        public PvpProgressDto progressive;
        public bool showTutorial;
        public PvpMultiplierDto tutorial;
        /// <summary>
        /// Each refund is a full duel results payload, which can itself nest another lobby
        /// response.
        /// </summary>
        public PvpDuelResultsResponse[] refunds;
        public PvpEventStatus status;
        public FeatureDto[] expirationFeatures;
        public FeatureDto[] openFeatures;
    }
}
