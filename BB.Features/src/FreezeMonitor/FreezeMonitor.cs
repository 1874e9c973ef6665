using System;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using Core.Utils;
using Monosyne;

// ReSharper disable once CheckNamespace
namespace BB.Features.FreezeMonitor {
    /// <summary>
    /// Counts the parameters' interval on the game's frame pulse from each start or restart; when
    /// the interval passes with no restart, the freeze is reported with the parameters' error code,
    /// FreezeDetected is raised and monitoring stops until the next start or restart.
    /// </summary>
    public class FreezeMonitor : IFreezeMonitor {
        private readonly FreezeMonitorParameters _parameters;
        private readonly bool _enabled;
        private readonly IErrorHandler _errorHandler;
        private readonly GameTimer _timer;

        public FreezeMonitor(FreezeMonitorParameters parameters, bool enabled, IFramePulse framePulse, IErrorHandler errorHandler) {
            _parameters = parameters;
            _enabled = enabled;
            _errorHandler = errorHandler;
            _timer = new GameTimer(parameters.IntervalMs, framePulse);
            _timer.Stop();
            _timer.Elapsed += OnElapsed;
        }

        public event Action FreezeDetected = delegate { };

        public IDisposable StartMonitoring() {
            RestartMonitoring();
            return new Disposable(StopMonitoring);
        }

        public void RestartMonitoring() {
            _timer.Stop();
            _timer.Reset();
            if (_enabled) {
                _timer.Start();
            }
        }

        public void StopMonitoring() {
            _timer.Stop();
        }

        public void Dispose() {
            _timer.Elapsed -= OnElapsed;
            _timer.Dispose();
        }

        private void OnElapsed() {
            _timer.Stop();
            _errorHandler.Handle(new ReportableError(_parameters.ErrorCode, $"Freeze: nothing within {_parameters.IntervalMs} ms"));
            FreezeDetected();
        }
    }
}
