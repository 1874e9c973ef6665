/*
 * Shows share and collect buttons during a round-summary step, or, with sharing disabled, only
 * starts a one-shot timer, and lets the step wait until the timer fires, a button is clicked or
 * the state is cancelled. WaitAndShowShareButtonsAsync has to run before
 * WaitForShareTimerEndAsync, because it creates both the timer and the timer's cancellation
 * source. Clicks and timer expiry both go through HideButtonsAsync, which detaches handlers, hides
 * the buttons and calls OnButtonsHidden; a click then cancels the wait, while expiry calls
 * OnButtonsHiddenByTimer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Exception;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using Core.Utils;
using Monosyne;

namespace BB.Bingo.RoomBasis.RoundSummary.StateMachine.States
{
    public abstract class RoundSummaryStateWithShare<TWinStateViewWithShare> :
            RoundSummaryState<TWinStateViewWithShare> where TWinStateViewWithShare : class, IRoundSummaryStateViewWithShare
    {
        private CancellationTokenSource _timerCancellationTokenSource;
        /// <summary>
        /// Set on both paths of WaitAndShowShareButtonsAsync; its Elapsed event both hides the
        /// buttons and releases WaitForShareTimerEndAsync.
        /// </summary>
        private GameTimer _timer;

        private readonly bool _sharingEnabled;

        protected RoundSummaryStateWithShare(RoundSummaryStateParameters parameters, IUiFactory uiFactory,
                                             IRoundSummaryCollectItemsHandler[] itemsHandlers,
                                             IRoundSummarySettings roundSummaryShareStateSettings)
                : base(parameters, uiFactory, itemsHandlers)
        {
            // Read once here, so the chosen path is fixed for this state's lifetime.
            _sharingEnabled = roundSummaryShareStateSettings.SharingEnabled;
        }

        protected async Task WaitAndShowShareButtonsAsync()
        {
            // Timer waits use their own linked source, so a button click can end the wait without
            // cancelling the whole state.
            _timerCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(CancellationToken);

            if (_sharingEnabled)
            {
                await ShowSharedButtonsAsync();
            }
            else
            {
                // With sharing off no buttons are shown, but the step still waits
                // WithoutShareTimerMs before continuing.
                _timer = new GameTimer(RoundSummaryConstants.WithoutShareTimerMs, FramePulse, GameTimer.TimerMode.OneShot);
                _timer.Elapsed += OnTimerElapsed;
            }
        }

        /// <summary>
        /// Must follow WaitAndShowShareButtonsAsync, which creates the timer. A click or a state
        /// cancellation ends the wait quietly.
        /// </summary>
        protected async Task WaitForShareTimerEndAsync()
        {
            if (_timer == null) throw new BingoGameException("Timer is not started");

            try
            {
                // Adds a temporary Elapsed handler; the task ends on the first Elapsed, or is
                // cancelled by a click or by the state's own token.
                await TaskUtils.FromEvent(e => _timer.Elapsed += e,
                                          e => _timer.Elapsed -= e, _timerCancellationTokenSource.Token);
            }
            catch (OperationCanceledException)
            {
            }
        }

        protected virtual async void OnCollectButtonClicked()
        {
            await HideButtonsAsync();
            // Buttons are hidden before the wait is released, so the state continues only once the
            // buttons are gone.
            _timerCancellationTokenSource.Cancel();
        }

        protected virtual async void OnShareButtonClicked()
        {
            await HideButtonsAsync();
            _timerCancellationTokenSource.Cancel();
        }

        protected virtual void OnButtonsHiddenByTimer()
        {
        }

        private async Task ShowSharedButtonsAsync()
        {
            _timer = new GameTimer(RoundSummaryConstants.ShareButtonsTimerMs, FramePulse, GameTimer.TimerMode.OneShot);
            // The expiry handler is attached before the show animation is awaited.
            _timer.Elapsed += OnTimerElapsed;

            await StateView.ShowShareButtonsAsync(CancellationToken);

            // Click handlers are attached only after the show animation and only if the state is
            // still alive.
            if (CancellationToken.IsCancellationRequested) return;

            StateView.CollectButtonClicked += OnCollectButtonClicked;
            StateView.ShareButtonClicked += OnShareButtonClicked;
        }

        /// <summary>
        /// Expiry does not cancel the timer source; the wait ends because the same Elapsed event
        /// completes WaitForShareTimerEndAsync.
        /// </summary>
        private async void OnTimerElapsed()
        {
            await HideButtonsAsync();

            OnButtonsHiddenByTimer();
        }

        private async Task HideButtonsAsync()
        {
            // Handlers are detached before the hide animation, so a later click or tick cannot
            // start a second hide.
            StateView.CollectButtonClicked -= OnCollectButtonClicked;
            StateView.ShareButtonClicked -= OnShareButtonClicked;
            _timer.Elapsed -= OnTimerElapsed;
            await StateView.HideShareButtonAsync(CancellationToken);
            OnButtonsHidden();
        }

        protected virtual void OnButtonsHidden()
        {
        }
    }
}
