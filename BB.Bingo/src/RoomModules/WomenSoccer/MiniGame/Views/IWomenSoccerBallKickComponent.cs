/*
 * Ball-kick part of a tier view, which also acts as the mini-game timer it inherits. It exposes a
 * frame pulse, the kick button and the arrow progress bar, and holds a settable ball view. Its
 * appearing animation takes the kick time limit in seconds, the boost flag and whether to show the
 * tooltip.
 */
using BB.Bingo.Common.MiniGame.Timer;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal interface IWomenSoccerBallKickComponent : IMiniGameTimer
    {
        IFramePulse FramePulse { get; }
        AbstractButtonNode KickButton { get; }
        ProgressBarNode ArrowProgressBar { get; }

        /// <summary>
        /// Has a setter, so the ball view can be attached or replaced after the component exists.
        /// </summary>
        IWomenSoccerBallView BallView { get; set; }

        event Action HideCounterRequired;

        void SetKicksCount(int count);
        void SetBallToInitialPosition();

        Task PlayAppearingAnimationAsync(
            int kickTimeLimitS,
            bool isBoostActive,
            bool showTooltip,
            CancellationToken token);

        Task ShowReadyToKickAnimationAsync(CancellationToken token);

        void EnableKickButton();
        void DisableKickButton();

        void ShowTooltip();
        void HideTooltip();
    }
}
