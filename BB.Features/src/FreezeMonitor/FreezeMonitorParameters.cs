// ReSharper disable once CheckNamespace
namespace BB.Features.FreezeMonitor {
    /// <summary>
    /// One monitor's settings: the code its freeze is reported with and how long a step may take.
    /// </summary>
    public class FreezeMonitorParameters {
        public FreezeMonitorParameters(int errorCode, int intervalMs) {
            ErrorCode = errorCode;
            IntervalMs = intervalMs;
        }

        public int ErrorCode { get; }
        public int IntervalMs { get; }
    }
}
