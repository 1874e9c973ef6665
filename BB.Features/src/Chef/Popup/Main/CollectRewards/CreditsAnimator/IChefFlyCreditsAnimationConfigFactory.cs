/*
 * Builds the fly-credits animation component configuration for one reward model.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.Popup.Main.CollectRewards.CreditsAnimator
{
    internal interface IChefFlyCreditsAnimationConfigFactory
    {
        ChefFlyCreditsAnimationComponentConfig Create(RewardModel reward);
    }
}
