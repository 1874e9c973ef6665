/*
 * Shares two events between animators: StartMilestoneFlyRewards carries a milestone index, and
 * RewardReachedWidget carries a RewardModel.
 */
using BB.Features.Models.Rewards;
using Core.Events;

namespace BB.Features.Teams.CollectMilestones.Animators
{
    internal class TeamsCollectAnimationEventAggregator
    {
        public readonly EventSource<int> StartMilestoneFlyRewards = new EventSource<int>();
        public readonly EventSource<RewardModel> RewardReachedWidget = new EventSource<RewardModel>();
    }
}
