// ReSharper disable once CheckNamespace

namespace BB.Features.FrameRateMonitoring {
    /// <summary>
    /// Receives a collected FpsMonitorInfo for reporting.
    /// </summary>
    public interface IFrameRateMonitorReporter {
        void Report(FpsMonitorInfo info);
    }
}
