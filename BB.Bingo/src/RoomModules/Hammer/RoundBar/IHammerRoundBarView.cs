/*
 * Contract for the hammer round bar. It works in an indicators mode, with numbered indicators that
 * fill, or in a progress mode with a maximum and static or animated values. It also gives world
 * positions for fly targets and a target animation. The completed and increasing animations are
 * awaitable.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Views;
using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
using Monosyne;

namespace BB.Bingo.RoomModules.Hammer.RoundBar
{
    public interface IHammerRoundBarView : IPromoTimerViewContainer, IContentView
    {
        bool ProgressActivated { get; }

        Vector2D ProgressTargetWorldPosition { get; }

        Vector2D GetIndicatorTargetWorldPosition(int number);

        void FillIndicator(int number);

        void PlayTargetAnimation();

        void ToIndicatorsMode();

        /// <summary>
        /// Switching to progress mode is awaitable, unlike ToIndicatorsMode, so awaiting it is how
        /// a caller knows the switch has finished.
        /// </summary>
        Task ToProgressModeAsync();

        void SetIndicatorsLimit(int amount);

        Task SetProgressAnimatedAsync(int fromValue, int toValue);

        void SetProgressStatic(int value);

        void SetProgressMax(int value);

        Task ShowProgressCompletedAnimationAsync();

        Task ShowProgressIncreasingAnimationAsync();
    }

    /// <summary>
    /// Mobile variant that is also collapsible and raises a Pressed event whose handlers receive no
    /// arguments.
    /// </summary>
    public interface IHammerRoundBarViewMobile : IHammerRoundBarView, ICollapsibleView
    {
        event Action Pressed;
    }
}
