/*
 * Runs one kick of the soccer mini game. The ball appears, an aim marker cycles while a one-pick
 * manager waits for a button press or a timeout, and the ball then flies toward a target.
 * PlayAppearingAnimationAsync resets the view, the kick counter and the cycle processor. AimAsync
 * runs the cycling and returns the processor's current progress, plus whether the pick came from
 * the timer. HitBallAsync flies the ball using that same progress.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Core.Utils;
using BB.Bingo.Common.Managers.Picks.OnePick;
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Units
{
    internal class WomenSoccerBallKickUnit : IWomenSoccerBallKickUnit
    {
        private readonly IOneItemAutoPickManagerFactory _oneItemPickManagerFactory;
        private readonly Random _random;

        private readonly IWomenSoccerBallKickComponent _ballKickComponent;
        private readonly IWomenSoccerProgressBarCycleProcessor _cyclesProcessor;
        private readonly WomenSoccerConfig _config;
        private readonly IWomenSoccerBallView _ballView;

        private readonly int _delayBeforeKickButtonActiveMs;
        private readonly int _kickTimeLimitS;

        private int _kicksLeft = 0;

        /// <summary>
        /// Set by ApplyBoostState and read only in PlayAppearingAnimationAsync, so a change shows
        /// from the next ball appearance on.
        /// </summary>
        private bool _isBoostActive;

        public event Action BallReadyForKick = () => { };

        public WomenSoccerBallKickUnit(
            IWomenSoccerBallKickComponent ballKickComponent,
            WomenSoccerConfig config, 
            WomenSoccerMiniGameModel miniGameModel,
            Random random, 
            IOneItemAutoPickManagerFactory oneItemPickManagerFactory,
            IWomenSoccerProgressBarCycleProcessor cycleProcessor)
        {
            _random = random;
            _oneItemPickManagerFactory = oneItemPickManagerFactory;

            _ballKickComponent = ballKickComponent;
            _ballView = ballKickComponent.BallView;

            _cyclesProcessor = cycleProcessor;
            _config = config;

            _delayBeforeKickButtonActiveMs = config.MiniGameDelayBeforeKickButtonActiveMs;
            _kickTimeLimitS = miniGameModel.KickTimeLimitS;

            // Re-raises the view's ready event as BallReadyForKick, which
            // WaitForBallReadyForKickAsync awaits. The event starts with an empty handler, so it
            // is never null.
            _ballView.ReadyToKickBall += () => BallReadyForKick?.Invoke();
        }

        public void SetKicksCount(int count)
        {
            _kicksLeft = count;
        }

        public async Task<WomenSoccerAimSelectionResultModel> AimAsync(float cyclesPerMinute, CancellationToken token)
        {
            var aimAutoSelected = await ProcessArrowCyclingAsync(cyclesPerMinute, token);
            return new WomenSoccerAimSelectionResultModel(_cyclesProcessor.CurrentProgress, aimAutoSelected);
        }

        public Task HitBallAsync(AbstractNode targetNode, int flyDurationMs, AbstractNode reboundTarget, CancellationToken token)
        {
            // With kicks left, a one-shot handler pushes the current count to the counter the next
            // time the component raises HideCounterRequired. With zero left, no handler is added.
            if (_kicksLeft > 0)
            {
                _ballKickComponent.HideCounterRequired += OnHideCounterRequired;
            }
            return _ballView.FlyAsync(targetNode, flyDurationMs, _cyclesProcessor.CurrentProgress, reboundTarget, token);

            void OnHideCounterRequired()
            {
                _ballKickComponent.HideCounterRequired -= OnHideCounterRequired;
                _ballKickComponent.SetKicksCount(_kicksLeft);
            }
        }

        public int GetBallFlyDurationMs(float aimProgress)
        {
            // Takes the first entry whose AimProgress is at least the given progress, so entries
            // must be ascending and cover the highest progress, or First throws. With thresholds
            // 0.3, 0.7 and 1.0, progress 0.5 takes the 0.7 entry.
            var durationModel = _config.BallFlyDurations.First(x => aimProgress <= x.AimProgress);
            return durationModel.FlyDurationMs;
        }

        public Task WaitForBallReadyForKickAsync(CancellationToken token)
        {
            return TaskUtils.FromEventSafe(e => BallReadyForKick += e, e => BallReadyForKick -= e, token);
        }

        public void ApplyBoostState(bool isBoostActive)
        {
            _isBoostActive = isBoostActive;
        }

        public Task PlayAppearingAnimationAsync(bool showTooltip, CancellationToken token)
        {
            _ballView.Reset();
            _ballKickComponent.SetBallToInitialPosition();
            _ballKickComponent.SetKicksCount(_kicksLeft);
            // NextDouble is in [0, 1), so each appearance starts the marker at a random point of
            // its cycle.
            _cyclesProcessor.Reset((float)_random.NextDouble());
            return _ballKickComponent.PlayAppearingAnimationAsync(_kickTimeLimitS, _isBoostActive, showTooltip, token);
        }

        private async Task<bool> ProcessArrowCyclingAsync(float cyclesPerMinute, CancellationToken token)
        {
            // Wait for the user to be able to press the pick button
            await _cyclesProcessor.StartCyclingAsync(cyclesPerMinute, _delayBeforeKickButtonActiveMs, token);
            // Cancellation during the pre-delay cycling skips the picker and reports no auto
            // selection.
            if (token.IsCancellationRequested)
            {
                return false;
            }

            var aimAutoSelected = false;

            // Create picker pick manager, add specific actions for both game finish source options - pick and timer.
            var timerDurationMs = _kickTimeLimitS * 1000;
            // One pick, bound to the kick button, with the time limit converted from seconds to
            // milliseconds as its timer: 5 s becomes 5000 ms.
            var pickManager = _oneItemPickManagerFactory.Create(1, _ballKickComponent.KickButton, _ballKickComponent, timerDurationMs, _ballKickComponent.FramePulse);
            _ballKickComponent.EnableKickButton();

            pickManager.PickedAsync.Fired += OnPicked;

            // The marker keeps cycling for up to that same limit while the pick manager waits;
            // both tasks must finish before the result is read.
            await Task.WhenAll(
                pickManager.WaitPicksAsync(token),
                _cyclesProcessor.StartCyclingAsync(cyclesPerMinute, timerDurationMs, token));

            pickManager.PickedAsync.Fired -= OnPicked; // WaitPicksAsync task can be completed earlier by cancellation but OnPicked can happen earlier and _aimAutoSelected must be set up.

            if (token.IsCancellationRequested)
            {
                return false;
            }

            _ballKickComponent.DisableKickButton();
            await _ballKickComponent.ShowReadyToKickAnimationAsync(token);
            return aimAutoSelected;

            // Runs on a press or on the timer's auto stop. It stops the cycle processor before
            // AimAsync reads CurrentProgress, and records isAutoStop as the result.
            Task OnPicked(bool isAutoStop)
            {
                _cyclesProcessor.Stop();
                aimAutoSelected = isAutoStop;

                return Task.CompletedTask;
            }
        }
    }
}
