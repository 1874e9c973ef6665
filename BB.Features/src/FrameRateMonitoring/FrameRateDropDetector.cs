/*
 * Subscribes to the frame pulse in the constructor and unsubscribes in Dispose. Frame times
 * accumulate until the configured interval has passed. Then the counter resets, and the current
 * rate is compared with the average lowered by the drop percentage. A small state machine reports
 * only when the rate moves into Decrease, so a long drop produces one report.
 */
using System;
using BB.Features.Composition.Infra;
using Monosyne;

namespace BB.Features.FrameRateMonitoring
{
    /// <summary>
    /// Every detection interval compares the monitor's frames per second with its average and
    /// reports a drop of more than the allowed percent once, when the rate starts to fall below it.
    /// </summary>
    public class FrameRateDropDetector : IAuthScopeInitializer, IDisposable
    {
        private readonly IFramePulse _framePulse;
        private readonly IFrameRateMonitor _monitor;
        private readonly IFrameRateMonitoringSettings _settings;
        private readonly IFrameRateMonitorReporter _reporter;
        private FpsState _state;
        private float _elapsedMs;

        public FrameRateDropDetector(IFramePulse framePulse, IFrameRateMonitor monitor, IFrameRateMonitoringSettings settings, IFrameRateMonitorReporter reporter)
        {
            _framePulse = framePulse;
            _monitor = monitor;
            _settings = settings;
            _reporter = reporter;
            _framePulse.FramePulsate += OnFramePulsate;
        }

        public void Dispose()
        {
            _framePulse.FramePulsate -= OnFramePulsate;
        }

        private void OnFramePulsate(float frameTimeMs)
        {
            _elapsedMs += frameTimeMs;
            if (_elapsedMs < _settings.DetectionIntervalMs)
                return;

            // Resetting to zero, rather than subtracting the interval, throws away the time that
            // ran past the interval.
            _elapsedMs = 0;
            // With DropRatePercent 20 and AverageFps 60 the threshold is 48: an Fps of 45 counts
            // as a drop, and 50 does not.
            var dropped = _monitor.Fps < _monitor.AverageFps * (1 - _settings.DropRatePercent / 100f);
            // Increase marks only the first check without a drop after a Decrease; the check after
            // that becomes NoChange.
            var state = dropped ? FpsState.Decrease : _state == FpsState.Decrease ? FpsState.Increase : FpsState.NoChange;
            // The report goes out only on the move into Decrease. Consecutive dropped intervals
            // report nothing more until the rate recovers and drops again.
            if (state == FpsState.Decrease && _state != FpsState.Decrease)
            {
                _reporter.Report(new FpsMonitorInfo { Fps = _monitor.Fps, AverageFps = _monitor.AverageFps });
            }

            _state = state;
        }
    }
}
