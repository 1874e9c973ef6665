using BB.Features.ErrorHandling;
using Monosyne;

// ReSharper disable once CheckNamespace
namespace BB.Features.FreezeMonitor {
    /// <summary>
    /// Builds the monitors on the game's frame pulse; while the settings have the monitor off, the
    /// monitors it builds never detect a freeze.
    /// </summary>
    public class FreezeMonitorFactory : IFreezeMonitorFactory {
        private readonly IFreezeMonitorSettings _settings;
        private readonly IFramePulse _framePulse;
        private readonly IErrorHandler _errorHandler;

        public FreezeMonitorFactory(IFreezeMonitorSettings settings, IFramePulse framePulse, IErrorHandler errorHandler) {
            _settings = settings;
            _framePulse = framePulse;
            _errorHandler = errorHandler;
        }

        public IFreezeMonitor Create(FreezeMonitorParameters parameters) {
            return new FreezeMonitor(parameters, _settings.Enabled, _framePulse, _errorHandler);
        }
    }
}
