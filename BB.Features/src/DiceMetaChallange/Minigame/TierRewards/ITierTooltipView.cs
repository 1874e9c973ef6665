/*
 * A tooltip that holds a rewards component and is configured with the current tier.
 */
using BB.Features.Views.Components;

namespace BB.Features.DiceMetaChallange.Minigame.TierRewards
{
    internal interface ITierTooltipView
    {
        IRewardsComponent RewardsComponent { get; }

        void Configure(int currentTier);
    }
}
