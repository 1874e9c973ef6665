// ReSharper disable once CheckNamespace

namespace BB.Features.FrameRateMonitoring {
    /// <summary>
    /// Tuning values for frame rate drop detection: the interval is in milliseconds and the drop
    /// rate is a percent.
    /// </summary>
    public interface IFrameRateMonitoringSettings {
        int DetectionIntervalMs { get; }
        float DropRatePercent { get; }
        int CreatedControllersInfoCount { get; }
        int CreatedAssetsInfoCount { get; }
    }
}
