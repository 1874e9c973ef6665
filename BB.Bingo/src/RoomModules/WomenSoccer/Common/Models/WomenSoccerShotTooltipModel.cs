/*
 * Holds whether the shot tooltip is enabled and the maximum number of auto shots allowed before
 * it; both are fixed at construction.
 */
namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    internal class WomenSoccerShotTooltipModel
    {
        public readonly bool Enabled;

        public readonly int MaxAutoShotsBeforeTooltip;

        public WomenSoccerShotTooltipModel(bool enabled, int maxAutoShotsBeforeTooltip)
        {
            Enabled = enabled;
            MaxAutoShotsBeforeTooltip = maxAutoShotsBeforeTooltip;
        }
    }
}
