/*
 * Pairs each Register method, which takes an AbstractAction into a named group, with an async Play
 * or Launch method for that group. The opening, start-spin, final-to-regular switch and
 * golden-wheel groups are keyed by their own enums; the black-and-white wedge celebration and
 * final milestone banner groups take no key. Every runner is awaited, is driven by an IFramePulse
 * and takes a cancellation token.
 */
using Monosyne.Actions;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.BlitzyFortune.Views.Animations
{
    internal interface IBlitzyFortuneAnimator
    {
        event Action OpeningAnimationsPlayed;

        bool HasOpeningAnimations { get; }

        /// <summary>
        /// Elite unlock actions are registered through
        /// IRegularWheelAnimator.RegisterEliteUnlockAnimation; this interface exposes only this
        /// flag for them.
        /// </summary>
        bool HasEliteUnlockAnimations { get; }

        void RegisterOpeningAnimation(AbstractAction animation, BlitzyFortuneOpeningAnimationsPriority priority);

        Task PlayOpeningAnimationsAsync(Monosyne.IFramePulse framePulse, CancellationToken token);

        void RegisterStartSpinWheelAnimation(AbstractAction animation, BlitzyFortuneStartSpinWheelAnimationsPriority priority);

        Task PlayStartSpinWheelAnimationsAsync(Monosyne.IFramePulse framePulse, CancellationToken token);

        void RegisterBlackwhiteWedgeCelebrationAnimation(AbstractAction animation);

        Task LaunchBlackwhiteWedgeCelebrationAnimationAsync(Monosyne.IFramePulse framePulse, CancellationToken token);

        void RegisterSwitchFromFinalToRegularWheelAnimation(AbstractAction animation,
            BlitzyFortuneSwitchFromFinalToRegularWheelAnimationsPriority priority);

        Task PlaySwitchFromFinalToRegularWheelAnimationsAsync(Monosyne.IFramePulse framePulse, CancellationToken token);

        void RegisterGoldenWheelTransformationAction(AbstractAction animation, BlitzyFortuneGoldenWheelTransformationStep step);

        Task PlayGoldenWheelTransformationAsync(Monosyne.IFramePulse framePulse, CancellationToken token);

        void RegisterShowFinalMilestoneSummaryBannerAnimations(AbstractAction animation);

        Task PlayShowFinalMilestoneSummaryBannerAnimationAsync(Monosyne.IFramePulse framePulse, CancellationToken token);
    }
}
