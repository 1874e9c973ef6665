/*
 * Declares a factory for tier views: full or icon views built with no arguments or for a given
 * tier, and icon views built for a boost type.
 */
using BB.Features.OneReward.Views;

namespace BB.Features.OneReward
{
    public interface IOneRewardTierViewFactory
    {
        IOneRewardTierView Create();
        IOneRewardTierView CreateIconView();
        IOneRewardTierView CreateIconViewWithBoostType(OneRewardBoostType boostType);
        IOneRewardTierView CreateIconViewByTier(OneRewardTier tier);
        IOneRewardTierView Create(OneRewardTier tier);
    }
}
