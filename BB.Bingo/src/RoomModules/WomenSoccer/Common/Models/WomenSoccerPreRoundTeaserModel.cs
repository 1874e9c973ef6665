/*
 * Holds the teaser timeout in milliseconds and whether its tooltip is enabled; both values are set
 * once at construction.
 */
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    internal class WomenSoccerPreRoundTeaserModel
    {
        public readonly int TeaserTimeoutDurationMs;

        public readonly bool IsTooltipEnabled;

        public WomenSoccerPreRoundTeaserModel(int teaserTimeoutDurationMs, bool isTooltipEnabled)
        {
            TeaserTimeoutDurationMs = teaserTimeoutDurationMs;
            IsTooltipEnabled = isTooltipEnabled;
        }
    }
}
