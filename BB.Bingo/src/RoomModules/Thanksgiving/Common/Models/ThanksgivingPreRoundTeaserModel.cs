/*
 * Pre-round teaser settings: how long the teaser lasts before timing out and whether its tooltip
 * is enabled.
 */
namespace BB.Bingo.RoomModules.Thanksgiving.Common.Models
{
    internal class ThanksgivingPreRoundTeaserModel
    {
        public readonly int TeaserTimeoutDurationMs;
        public readonly bool IsTooltipEnabled;

        public ThanksgivingPreRoundTeaserModel(int teaserTimeoutDurationMs, bool isTooltipEnabled)
        {
            TeaserTimeoutDurationMs = teaserTimeoutDurationMs;
            IsTooltipEnabled = isTooltipEnabled;
        }
    }
}
