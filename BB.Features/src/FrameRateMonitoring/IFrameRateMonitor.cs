/*
 * Exposes current and average FPS, plus an event carrying each recalculated value.
 */
using System;

// ReSharper disable once CheckNamespace
namespace BB.Features.FrameRateMonitoring {
    public interface IFrameRateMonitor {
        event Action<float> FpsRecalculated;
        float Fps { get; }
        float AverageFps { get; }
    }
}
