// ReSharper disable once CheckNamespace
namespace BB.Features.FrameRateMonitoring {
    /// <summary>
    /// What a frame rate monitor collected: the last and the average frames per second.
    /// </summary>
    public class FpsMonitorInfo {
        public float Fps { get; set; }
        public float AverageFps { get; set; }
    }
}
