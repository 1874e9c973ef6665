/*
 * Runs the tutorial power-up meter as a state machine over Idle, Charging, Ready and CoolingDown.
 * ConfigurePowerup stores the status texts and enters Idle. Each ChargePowerup call counts one
 * daub and animates the charging bar one step, reaching Ready when the count equals the model's
 * DaubCount. ReleasePowerup works only from Ready: it releases the power-up, switches to cooling
 * and drains the cooldown bar to zero before returning to Idle. One cancellation source, cancelled
 * in Dispose, is passed to every bar animation.
 */
using System;
using BB.Features.FtueRound.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using DynamicConfig;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.FtueRound.Views
{
    internal class FtuePowerupsComponent : IDisposable
    {
        /// <summary>
        /// Bars are animated on a 0 to 100 scale, while ToIdleState seeds them with 0, 0, 1.
        /// </summary>
        private const float AnimateProgressMaxValue = 100;
        /// <summary>
        /// The cooldown drain starts from a full bar, so its duration is the whole cooldown. For
        /// example, 3000 ms gives (int)(3000 * 100 / 100) = 3000.
        /// </summary>
        private const float AnimateProgressStartValue = 100;

        private readonly ControlNode _rootNode;
        private readonly IControlComponentHolder _progressStates;
        private readonly ProgressBarNode _progressCharging;
        private readonly ProgressBarNode _progressCooling;
        private readonly AbstractTextRendererNode _powerupStatusText;
        /// <summary>
        /// Read once at construction from dynamic config, and used as the duration of every charge
        /// step.
        /// </summary>
        private readonly int _chargeDurationMs;

        private PowerUpState _state;
        private int _chargingCounter;
        private string _powerupChargingText;
        private string _powerupCoolingDownText;
        private string _powerupPowerUpText;
        private string _powerupReadyText;
        private readonly System.Threading.CancellationTokenSource _progressCancellationSource;

        public FtuePowerupsComponent(ControlNode rootNode, IDynamicConfig dynamicConfig)
        {
            _rootNode = rootNode;
            _progressStates = rootNode.FindByIdAndVerify<ControlNode>("progress_states");
            _progressCharging = rootNode.FindByIdAndVerify<ProgressBarNode>("progress_charging");
            _progressCooling = rootNode.FindByIdAndVerify<ProgressBarNode>("progress_cooling");
            _powerupStatusText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("powerup_status_text");
            _chargeDurationMs = dynamicConfig.Get<int>("bingo_game:power_up_charge_duration_ms");
            _progressCancellationSource = new System.Threading.CancellationTokenSource();
        }

        public void ConfigurePowerup(FtuePowerups powerupsModel)
        {
            _powerupChargingText = powerupsModel.ChargingText;
            _powerupCoolingDownText = powerupsModel.CoolingDownText;
            _powerupPowerUpText = powerupsModel.PowerUpText;
            _powerupReadyText = powerupsModel.ReadyText;
            ToIdleState();
        }

        /// <summary>
        /// Runs as async void, so the caller resumes at the first await and learns of readiness
        /// only through powerReadyStateReached.
        /// </summary>
        public async void ChargePowerup(FtuePowerups powerups, Action powerReadyStateReached)
        {
            // A charge counts only while Idle or Charging and below DaubCount, so daubs made
            // during Ready or CoolingDown are ignored.
            if (powerups.IsPowerupAvailable && _state.In(PowerUpState.Idle, PowerUpState.Charging) && _chargingCounter < powerups.DaubCount)
            {
                // The counter is captured before the await, so when charges overlap only the call
                // that took the last step enters Ready. With DaubCount 3, the calls get 1, 2 and
                // 3, and only the third calls ToReadyState after its animation.
                var currentChargingCounter = ++_chargingCounter;
                ToChargingState();

                // Animates from the previous step to this one with the maximum set to DaubCount.
                // With DaubCount 4, the second daub moves the bar from 1 to 2 of 4.
                await AnimateProgressAsync(_progressCharging, _chargeDurationMs, _chargingCounter - 1, currentChargingCounter, powerups.DaubCount, _progressCancellationSource.Token);

                if (currentChargingCounter == powerups.DaubCount)
                {
                    ToReadyState(powerups.Current.IconState, powerReadyStateReached);
                }
            }
        }

        public void ReleasePowerup(FtuePowerups powerups)
        {
            if (_state == PowerUpState.Ready)
            {
                powerups.Release();
                ToCoolingDownState();
                // Not awaited: the cooldown runs on its own and returns to Idle when it finishes.
                AnimateReleasePowerup(powerups.CooldownMs, AnimateProgressStartValue, _progressCancellationSource.Token);
            }
        }

        public void Reset()
        {
            ToIdleState();
        }

        public void Dispose()
        {
            _progressCancellationSource.Cancel();
            _progressCancellationSource.Dispose();
        }

        private async void AnimateReleasePowerup(int cooldownMs, float startValue, System.Threading.CancellationToken token)
        {
            // The duration scales with the share of the bar still to drain, which is startValue
            // over the maximum, times cooldownMs.
            await AnimateProgressAsync(_progressCooling, (int)(cooldownMs * startValue / AnimateProgressMaxValue), startValue, 0, AnimateProgressMaxValue, token);

            // Once Dispose has cancelled the token, the Idle reset is skipped.
            if (!token.IsCancellationRequested)
            {
                ToIdleState();
            }
        }

        private System.Threading.Tasks.Task AnimateProgressAsync(ProgressBarNode progressBar, int duration, float start, float end, float max, System.Threading.CancellationToken token)
        {
            // Seeds the bar with 0, start and max, then animates it linearly to end on the root's
            // frame pulse.
            progressBar.Numeric.SetValues(0, start, max);
            return new AnimateProgressBarValueAction(
                    progressBar,
                    end,
                    duration,
                    MathHelper.LinearFloatInterpolationDelegate)
                .StartActionAsync(_rootNode.FramePulse, token);
        }

        private void ToIdleState()
        {
            _state = PowerUpState.Idle;

            _progressStates.ToState("charging");
            _powerupStatusText.SetText(_powerupPowerUpText);
            // Both bars go back to 0, 0, 1 and the counter restarts, so the next ChargePowerup
            // begins again at step 1.
            _progressCharging.Numeric.SetValues(0, 0, 1);
            _progressCooling.Numeric.SetValues(0, 0, 1);
            _chargingCounter = 0;
        }

        private void ToChargingState()
        {
            _state = PowerUpState.Charging;

            _powerupStatusText.SetText(_powerupChargingText);
        }

        private void ToReadyState(string iconState, Action powerReadyStateReached)
        {
            _state = PowerUpState.Ready;
            // The callback runs before the icon state and the ready text are applied.
            powerReadyStateReached();

            _rootNode.ToState(iconState);
            _powerupStatusText.SetText(_powerupReadyText);
        }

        private void ToCoolingDownState()
        {
            _state = PowerUpState.CoolingDown;

            _progressStates.ToState("cooling");
            _powerupStatusText.SetText(_powerupCoolingDownText);
        }

        private enum PowerUpState
        {
            Idle,
            Charging,
            Ready,
            CoolingDown
        }
    }
}
