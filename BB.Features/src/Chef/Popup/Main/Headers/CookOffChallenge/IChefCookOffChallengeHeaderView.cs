/*
 * Declares the cook-off challenge header as a content view that owns disposables and also acts as
 * a header animator. It covers badge visibility, progress as current out of total, round display,
 * a first-launch setup, a recompletion tooltip, and switches to special-dish or recompleted states
 * with reward and timer updates.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Main.CookingFlow.Actors;
using BB.Assets;
using BB.Features.StyleUi.Common.Models;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Main.Headers.CookOffChallenge
{
    internal interface IChefCookOffChallengeHeaderView : IContentView, IDisposableOwner, IChefHeaderAnimator
    {
        void SetBadgeVisibility(bool isVisible);

        /// <summary>
        /// The synchronous and awaitable progress methods take the same current and total pair, so
        /// callers choose between an instant update and an awaited one.
        /// </summary>
        void SetProgress(int current, int total);

        Task UpdateProgressAsync(int current, int total);

        void SetRound(int round);

        /// <summary>
        /// The CancellationToken lets the caller stop waiting on the new-round animation.
        /// </summary>
        Task ShowNewRoundAnimationAsync(int round, CancellationToken token);

        void SetupFirstLaunch();

        void HideRound();

        /// <summary>
        /// The tooltip view and its config arrive through separate setters.
        /// </summary>
        void SetTooltip(IChefRecompletionTooltip tooltipView);

        void SetupTooltipConfig(ChefRecompletionTooltipConfig config);

        void ToSpecialDishState();
        
        void ToRecompletedState();
        
        void UpdateSpecialDishReward(StyleUiModel reward);

        void SetSpecialDishTimerText(TimeSpan time);

    }
}
