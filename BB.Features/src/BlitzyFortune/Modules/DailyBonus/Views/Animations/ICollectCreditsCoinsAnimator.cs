/*
 * Registers the coin and credit fly animations for a daily bonus view and exposes a task for each
 * of them. Each register call takes the view, the fly item views for that currency, the view
 * config and a cancellation token, and yields an IDisposable.
 */
using BB.Features.BlitzyFortune.Modules.DailyBonus.Views.FlyItemView;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.BlitzyFortune.Modules.DailyBonus.Views.Animations
{
    public interface ICollectCreditsCoinsAnimator
    {
        /// <summary>
        /// This is a different task from the one RegisterCoinsAnimationAsync returns, which yields
        /// the IDisposable registration.
        /// </summary>
        Task CoinsAnimationResult { get; }
        Task CreditsAnimationResult { get; }

        Task<IDisposable> RegisterCoinsAnimationAsync(
            IDailyBonusView dailyBonusView,
            IFlyItemView[] coinsFlyItemsViews,
            DailyBonusViewConfig dailyBonusConfig,
            CancellationToken token);

        Task<IDisposable> RegisterCreditsAnimationAsync(
            IDailyBonusView dailyBonusView,
            IFlyItemView[] creditsFlyItemsViews,
            DailyBonusViewConfig dailyBonusConfig,
            CancellationToken token);
    }
}
