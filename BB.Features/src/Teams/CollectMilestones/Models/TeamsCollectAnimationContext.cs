/*
 * Holds, as read-only fields, what the one-by-one reward animators receive in their constructors:
 * a fly trajectory component, the reward view, its RewardModel and the popup config. Values are
 * set once in the constructor and never reassigned.
 */
using BB.Features.Models.Rewards;
using BB.Features.Teams.CollectMilestones.Views;

namespace BB.Features.Teams.CollectMilestones.Models
{
    internal class TeamsCollectAnimationContext
    {
        public readonly ITeamsCollectMilestonesFlyTrajectoryComponent FlyTrajectoryComponent;
        public readonly ITeamsCollectMilestonePopupRewardView RewardView;
        public readonly RewardModel RewardModel;
        public readonly TeamsCollectMilestonesPopupConfig Config;

        public TeamsCollectAnimationContext(ITeamsCollectMilestonesFlyTrajectoryComponent flyTrajectoryComponent, ITeamsCollectMilestonePopupRewardView rewardView, RewardModel rewardModel, TeamsCollectMilestonesPopupConfig config)
        {
            FlyTrajectoryComponent = flyTrajectoryComponent;
            RewardView = rewardView;
            RewardModel = rewardModel;
            Config = config;
        }
    }
}
