/*
 * Sweeps a progress bar back and forth between its Min and Max at a given rate. It stops when a
 * game timer of durationMs elapses, when Stop is called, or when the caller's token is cancelled.
 * Reset should come first, to set the start value and pick a random first direction. The first leg
 * runs from the current value to the end it faces, timed in proportion to the distance left. Each
 * later leg is a full sweep in the opposite direction. CurrentProgress reads the bar where it
 * stopped.
 */
namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using MonosyneExt;
    using MonosyneExt.Utils;
    using Monosyne;
    using Monosyne.Actions.Interval;
    using Monosyne.Scene.V3.Widgets;
    using Monosyne.Utils;
    using Utils;

    internal class WomenSoccerProgressBarCycleProcessor : IWomenSoccerProgressBarCycleProcessor
    {
        /// <summary>
        /// The values 0 and 1 line up with Random.Next(0, MovementDirectionsCount) in Reset.
        /// </summary>
        private enum MovementDirection
        {
            Right,
            Left,
        }

        private const int MovementDirectionsCount = 2;

        private readonly Random _random;
        private readonly ProgressBarNode _progressBarNode;

        /// <summary>
        /// Non-null only while StartCyclingAsync runs; Stop cancels through it.
        /// </summary>
        private CancellationTokenSource _stopTokenSource;

        private MovementDirection _movementDirection;

        public WomenSoccerProgressBarCycleProcessor(
            Random random,
            ProgressBarNode progressBarNode)
        {
            _random = random;
            _progressBarNode = progressBarNode;
        }

        public float CurrentProgress => _progressBarNode.Numeric.Value;

        public void Reset(float progressValue)
        {
            // Next(0, 2) returns 0 or 1, which casts to Right or Left.
            _movementDirection = (MovementDirection) _random.Next(0, MovementDirectionsCount);
            _progressBarNode.Numeric.Value = progressValue;
        }

        public async Task StartCyclingAsync(float cyclesPerMinute, int durationMs, CancellationToken token)
        {
            // One sweep lasts half a cycle. For example, 30 cycles per minute gives 60000 / 30 *
            // 0.5 = 1000 ms per sweep from one end to the other.
            var halfCycleDurationMs = (float) TimeSpan.FromMinutes(1).TotalMilliseconds / cyclesPerMinute * 0.5f;
            var initialDurationMs = CalculateInitialDurationMs(halfCycleDurationMs);

            // When the timer elapses it calls Stop, which ends the cycling after durationMs.
            var timer = new GameTimer(durationMs, _progressBarNode.FramePulse);
            timer.Elapsed += OnTimerElapsed;

            // The linked source lets either the caller's token or Stop end the actions, and it is
            // disposed when the block exits.
            using (_stopTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token))
            {
                await ActionUtils.StartActionAsync(
                    new InterpolateIntervalAction<float>().WithParameters(
                        initialDurationMs,
                        _progressBarNode.Numeric.Value,
                        _movementDirection == MovementDirection.Left ? _progressBarNode.Numeric.Min : _progressBarNode.Numeric.Max,
                        MathHelper.LinearFloatInterpolationDelegate
                    ).WithAction(x => { _progressBarNode.Numeric.Value = x; }),
                    _progressBarNode.FramePulse,
                    _stopTokenSource.Token);

                // The token is checked only between legs; a cancel during a leg reaches the
                // running action through the same token.
                while (!_stopTokenSource.IsCancellationRequested)
                {
                    // The direction flips before each full sweep, so the sweeps alternate.
                    ChangeMovementDirection();

                    await ActionUtils.StartActionAsync(
                        new InterpolateIntervalAction<float>().WithParameters(
                            halfCycleDurationMs,
                            _movementDirection == MovementDirection.Left ? _progressBarNode.Numeric.Max : _progressBarNode.Numeric.Min,
                            _movementDirection == MovementDirection.Left ? _progressBarNode.Numeric.Min : _progressBarNode.Numeric.Max,
                            MathHelper.LinearFloatInterpolationDelegate
                        ).WithAction(x => { _progressBarNode.Numeric.Value = x; }),
                        _progressBarNode.FramePulse,
                        _stopTokenSource.Token);
                }
            }

            // The field is cleared after disposal, so a later Stop finds null and does nothing.
            _stopTokenSource = null;
            timer.Elapsed -= OnTimerElapsed;
        }

        public void Stop()
        {
            _stopTokenSource?.Cancel();
        }

        private float CalculateInitialDurationMs(float halfCycleDurationMs)
        {
            var minValue = _progressBarNode.Numeric.Min;
            var maxValue = _progressBarNode.Numeric.Max;
            // For example, with Min 0, Max 100, value 25 and a 1000 ms sweep: moving right the
            // distance is 75, giving 750 ms; moving left it is 25, giving 250 ms.
            var distanceToTargetPoint = _movementDirection == MovementDirection.Right
                ? maxValue - _progressBarNode.Numeric.Value
                : _progressBarNode.Numeric.Value - minValue;

            return distanceToTargetPoint / (maxValue - minValue) * halfCycleDurationMs;
        }

        private void ChangeMovementDirection()
        {
            _movementDirection = _movementDirection == MovementDirection.Right
                ? MovementDirection.Left
                : MovementDirection.Right;
        }

        private void OnTimerElapsed()
        {
            // Elapsed cancels through the same path as a manual Stop.
            Stop();
        }
    }
}
