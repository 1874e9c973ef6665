/*
 * Round-level thanksgiving state: the tier, the teaser settings, the current balanced progress and
 * milestone number, and flags for the first or finish milestone and for the side widget.
 */
namespace BB.Bingo.RoomModules.Thanksgiving.Common.Models
{
    internal class ThanksgivingRoundModel
    {
        public readonly ThanksgivingTierModel TierModel;
        public readonly ThanksgivingPreRoundTeaserModel TeaserModel;
        public readonly int CurrentBalancedProgress;
        public readonly int CurrentMilestoneNumber;
        public readonly bool IsOnFinishMilestone;
        public readonly bool IsOnFirstMilestone;
        public readonly bool IsSideWidgetActive;

        /// <summary>
        /// The constructor takes isOnFinishMilestone and isOnFirstMilestone before
        /// currentMilestoneNumber, which is not the order the fields are declared in. Positional
        /// callers must follow this parameter order.
        /// </summary>
        public ThanksgivingRoundModel(
            ThanksgivingTierModel tierModel,
            ThanksgivingPreRoundTeaserModel teaserModel,
            int currentBalancedProgress,
            bool isOnFinishMilestone,
            bool isOnFirstMilestone,
            int currentMilestoneNumber,
            bool isSideWidgetActive)
        {
            TierModel = tierModel;
            TeaserModel = teaserModel;
            CurrentBalancedProgress = currentBalancedProgress;
            IsOnFinishMilestone = isOnFinishMilestone;
            IsOnFirstMilestone = isOnFirstMilestone;
            CurrentMilestoneNumber = currentMilestoneNumber;
            IsSideWidgetActive = isSideWidgetActive;
        }
    }
}
