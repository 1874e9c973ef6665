/*
 * Adds hiding of the reward to the collect reward animator contract.
 */
namespace BB.Features.Teams.CollectMilestones.Animators
{
    internal interface ITeamsCollectNonFlyRewardAnimator : ITeamsCollectMilestonesCollectRewardAnimator
    {
        void HideReward();
    }
}
