/*
 * Explicit values make TierPoints (2) compare greater than Credits (1) wherever priorities are
 * ordered.
 */
namespace BB.Features.Chef.Popup.Main.CollectRewards
{
    internal enum ChefRewardsAnimationPriority
    {
        Credits = 1,
        TierPoints = 2,
    }
}
