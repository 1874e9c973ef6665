/*
 * Holds the fly views prepared for one progress step: the per-reward views and the market currency
 * views. Either array may be null, and the animator then skips that kind of flight. Dispose
 * disposes every view in both arrays and skips a null array.
 */
using System;
using BB.Features.Craft.MiniGame.Views;
using BB.Utils;

namespace BB.Features.Craft.MiniGame.Animations
{
    internal sealed class CraftRoundProgressAnimationViewModel : IDisposable
    {
        /// <summary>
        /// A shared instance with both arrays null, so disposing it does nothing and it can be
        /// reused for any step.
        /// </summary>
        public static readonly CraftRoundProgressAnimationViewModel Empty =
            new CraftRoundProgressAnimationViewModel(null, null);

        public readonly ICraftFlyRewardsView[] FlyRewardViews;
        public readonly ICraftFlyMarketCurrencyView[] MarketCurrencyViews;

        public CraftRoundProgressAnimationViewModel(ICraftFlyRewardsView[] flyRewardViews = null,
            ICraftFlyMarketCurrencyView[] marketCurrencyViews = null)
        {
            FlyRewardViews = flyRewardViews;
            MarketCurrencyViews = marketCurrencyViews;
        }

        public void Dispose()
        {
            FlyRewardViews?.ForEach(v => v.Dispose());
            MarketCurrencyViews?.ForEach(v => v.Dispose());
        }
    }
}
