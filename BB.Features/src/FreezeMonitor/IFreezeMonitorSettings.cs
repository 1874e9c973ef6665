// ReSharper disable once CheckNamespace
namespace BB.Features.FreezeMonitor {
    /// <summary>
    /// Freeze monitor switches and timings. Every integer member carries the Ms suffix and is read
    /// as milliseconds.
    /// </summary>
    public interface IFreezeMonitorSettings {
        bool Enabled { get; }
        bool RecreateTicker { get; }
        int IntervalMs { get; }
        int CreateCardsTimeoutMs { get; }
        int BingoBallGameTimerIntervalMs { get; }
        int RoundConfigReceiveTimeoutMs { get; }
    }
}
