using DynamicConfig;

// ReSharper disable once CheckNamespace
namespace BB.Features.FreezeMonitor {
    /// <summary>
    /// The freeze monitors' settings from the freeze_monitor section of the dynamic config
    /// (ConfigConstants.FreezeMonitor_*), read when asked; a missing value reads as off / zero.
    /// </summary>
    public class FreezeMonitorSettings : IFreezeMonitorSettings {
        private readonly IDynamicConfig _config;

        public FreezeMonitorSettings(IDynamicConfig config) {
            _config = config;
        }

        public bool Enabled => _config.Get<bool>(ConfigConstants.FreezeMonitor_Enabled);
        public bool RecreateTicker => _config.Get<bool>(ConfigConstants.FreezeMonitor_RecreateTicker);
        public int IntervalMs => _config.Get<int>(ConfigConstants.FreezeMonitor_IntervalMs);
        public int CreateCardsTimeoutMs => _config.Get<int>(ConfigConstants.FreezeMonitor_CreateCardsTimeoutMs);
        public int BingoBallGameTimerIntervalMs => _config.Get<int>(ConfigConstants.FreezeMonitor_BingoBallGameTimerIntervalMs);
        public int RoundConfigReceiveTimeoutMs => _config.Get<int>(ConfigConstants.FreezeMonitor_RoundConfigReceiveTimeoutMs);
    }
}
