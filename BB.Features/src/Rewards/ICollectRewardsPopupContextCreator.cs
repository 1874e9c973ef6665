/*
 * Builds a collect-rewards popup context from an array of rewards.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Rewards
{
    public interface ICollectRewardsPopupContextCreator
    {
        CollectRewardsPopupContext Create(RewardModel[] rewards);
    }
}
