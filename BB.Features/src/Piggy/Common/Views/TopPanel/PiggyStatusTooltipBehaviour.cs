/*
 * Raises HideTooltipRequested once the configured tooltip timeout has passed on the given frame
 * pulse. SetFramePulse must be called before StartShowCountdown because the wait runs on
 * _framePulse.
 */
using BB.Features.Piggy.Common.Data;
using BB.Utils;
using Monosyne;
using System;

namespace BB.Features.Piggy.Common.Views.TopPanel
{
    internal class PiggyStatusTooltipBehaviour : IPiggyStatusTooltipBehaviour
    {
        public event Action HideTooltipRequested = () => { };

        private readonly IPiggySettings _piggySettings;
        private readonly RepeatableCancellationTokenSource _hideTokenSource;

        private IFramePulse _framePulse;

        public PiggyStatusTooltipBehaviour(IPiggySettings piggySettings)
        {
            _piggySettings = piggySettings;
            _hideTokenSource = new RepeatableCancellationTokenSource();
        }

        public void StartShowCountdown()
        {
            RequestShowWithTimeout();
        }

        public void SetHidden()
        {
            _hideTokenSource.Cancel();
        }

        public void SetFramePulse(IFramePulse framePulse)
        {
            _framePulse = framePulse;
        }

        /// <summary>
        /// The pending wait is cancelled before the token for the new one is read, so only the
        /// latest countdown can time out normally. A wait ended by cancellation of its own token is
        /// swallowed, and the hide is still raised. SetHidden therefore also leads to a hide event.
        /// </summary>
        private async void RequestShowWithTimeout()
        {
            _hideTokenSource.Cancel();
            var token = _hideTokenSource.Token;
            try
            {
                await GameTimer.Wait(_piggySettings.TooltipTimeout, _framePulse, token);
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
            }
            HideTooltipRequested();
        }
    }
}
