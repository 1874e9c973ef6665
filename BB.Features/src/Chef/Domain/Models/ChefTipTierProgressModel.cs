/*
 * Tier progress tip with a show time chosen by the caller, a starting value, a percent and the
 * points still needed to reach the target; ChefUserTierModel keeps an array of these.
 */
using BB.Features.Chef.Popup.Main;

namespace BB.Features.Chef.Domain.Models
{
    internal class ChefTipTierProgressModel : ChefTipBaseModel
    {
        public readonly int StartFrom;
        public readonly int Percent;
        public readonly int PointsToTarget;

        public ChefTipTierProgressModel(ChefMainPageTipType type, int showDurationMs, int startFrom, int percent, int pointsToTarget)
            : base(type, showDurationMs)
        {
            StartFrom = startFrom;
            Percent = percent;
            PointsToTarget = pointsToTarget;
        }
    }
}
