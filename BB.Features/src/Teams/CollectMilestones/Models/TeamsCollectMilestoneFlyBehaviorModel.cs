/*
 * Stores per-reward flight settings: the destination view, whether to add the amount there on
 * arrival, and whether the reward is single. When it is not single, its text is hidden before the
 * move.
 */
using BB.Features.Teams.CollectMilestones.Views;

namespace BB.Features.Teams.CollectMilestones.Models
{
    internal class TeamsCollectMilestoneFlyBehaviorModel
    {
        public readonly ITeamsCollectMilestonePopupRewardView Destination;
        public readonly bool ShouldSumUp;
        public readonly bool IsSingle;

        public TeamsCollectMilestoneFlyBehaviorModel(ITeamsCollectMilestonePopupRewardView destination,
            bool shouldSumUp, bool isSingle)
        {
            Destination = destination;
            ShouldSumUp = shouldSumUp;
            IsSingle = isSingle;
        }
    }
}
