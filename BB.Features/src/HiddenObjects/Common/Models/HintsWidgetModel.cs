/*
 * Settings for the hints widget: a balance lower bound, a nullable teaser lower bound, and a
 * teaser delay in milliseconds. All three are stored as given, with no range checks.
 */
namespace BB.Features.HiddenObjects.Common.Models
{
    internal class HintsWidgetModel
    {
        public readonly int BalanceBottomThreshold;
        public readonly int? TeaserBottomThreshold;
        public readonly int TeaserDelayMs;

        public HintsWidgetModel(
            int balanceBottomThreshold,
            int? teaserBottomThreshold,
            int teaserDelayMs)
        {
            BalanceBottomThreshold = balanceBottomThreshold;
            TeaserBottomThreshold = teaserBottomThreshold;
            TeaserDelayMs = teaserDelayMs;
        }
    }
}
