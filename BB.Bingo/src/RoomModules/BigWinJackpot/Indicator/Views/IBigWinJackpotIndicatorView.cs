/*
 * Big-win jackpot indicator view. It raises events for the info button click, a finished flip, and
 * the info button bounce becoming ready and completing, and exposes a frame pulse. Values arrive
 * as a plain int or a reels model. States are set directly or as a transition between two states.
 * Reels animate back by index with a rate and a ReelBackAnimationType. Spin, win, comma, maxed-out
 * and bounce effects have their own show and hide calls.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Models;
using BB.Bingo.RoomModules.BigWinJackpot.Indicator.Models;
using Monosyne;

namespace BB.Bingo.RoomModules.BigWinJackpot.Indicator.Views
{
    interface IBigWinJackpotIndicatorView : IContentView
    {
        event Action InfoButtonClicked;

        event Action FlipFinished;
        event Action InfoButtonBounceAnimationIsReady;
        event Action InfoButtonBounceAnimationCompleted;

        IFramePulse FramePulse { get; }
        
        void Show();
        Task HideAsync();

        void SetState(BigWinJackpotIndicatorStateModel state);
        void SetTransitionState(BigWinJackpotIndicatorStateModel fromState, BigWinJackpotIndicatorStateModel toState);
        void SetJackpotValue(int value);
        void UpdateJackpotValue(BigWinJackpotIndicatorReelsModel reelsModel);
        Vector2D GetInfoButtonWorldPosition();
        
        Task AnimateReelBackAsync(float rate, int reelIndex, ReelBackAnimationType animationType, CancellationToken cancellationToken);
        void ShowWinAnimation(int mode);
        void ShowSpinAnimation(int reelIndex);
        void HideSpinAnimation(int reelIndex);
        void DisableSpinAnimation(int reelIndex);
        
        void Flip();
        /// <summary>
        /// FlipBackToState takes the state to land on, while Flip takes none.
        /// </summary>
        void FlipBackToState(BigWinJackpotIndicatorStateModel state);
        
        void SetActiveState(bool isActive);

        void HideComma();
        Task ShowCommaAsync(float rate, CancellationToken token);
        
        void ShowMaxedOut();
        void HideMaxedOut();
        void HideMaxedOutAnimated();
        
        void ShowInfoButtonBounce();
        void StopInfoButtonBounceAnimation();
    }
}
