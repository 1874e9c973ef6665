/*
 * Immutable model for a multi-reward view component. It holds the reward view models and their
 * shared display config, tagged with the MultiRewardView component type.
 */
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Views;

namespace BB.Features.FeaturedSystem.Modules.MultiReward.Components
{
    public class MultiRewardViewComponent : ComponentModel
    {
        public readonly RewardViewModel[] Rewards;
        public readonly RewardViewGameConfig Config;

        public MultiRewardViewComponent(RewardViewModel[] rewardModels, RewardViewGameConfig config) : base(ComponentType.MultiRewardView)
        {
            Rewards = rewardModels;
            Config = config;
        }
    }
}
