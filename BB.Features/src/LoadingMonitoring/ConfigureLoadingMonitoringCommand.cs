/*
 * Copies the current loading monitoring settings into a fresh LoadingMonitoringSettingsModel and
 * stores it as the application setting's value.
 */
using BB.Features.Settings;

namespace BB.Features.LoadingMonitoring
{
    public class ConfigureLoadingMonitoringCommand : IConfigureLoadingMonitoringCommand
    {
        private readonly ApplicationSettings _applicationSettings;
        private readonly ILoadingMonitoringSettings _loadingMonitoringSettings;

        public ConfigureLoadingMonitoringCommand(ApplicationSettings applicationSettings, ILoadingMonitoringSettings loadingMonitoringSettings)
        {
            _applicationSettings = applicationSettings;
            _loadingMonitoringSettings = loadingMonitoringSettings;
        }

        public void Execute()
        {
            // The model goes through a SettingProperty and its explicit conversion back to the
            // model type before assignment. Values are read from the source settings once per
            // Execute, so later changes there need another Execute to be stored. Any model fields
            // not set here keep the model's defaults.
            _applicationSettings.LoadingMonitoringSettings.Value = (LoadingMonitoringSettingsModel)new SettingProperty<LoadingMonitoringSettingsModel>(new LoadingMonitoringSettingsModel
            {
                Enabled = _loadingMonitoringSettings.Enabled,
                SendSeparateLoadingEvents = _loadingMonitoringSettings.SendSeparateLoadingEvents,
                SendTotalReport = _loadingMonitoringSettings.SendTotalReport,
                TotalReportThresholdMs = _loadingMonitoringSettings.TotalReportThresholdMs,
                MonitoredResponsesDeserialization = _loadingMonitoringSettings.MonitoredResponsesDeserialization,
                MonitoredControllers = _loadingMonitoringSettings.MonitoredControllers,
                MonitoredTaskGraphs = _loadingMonitoringSettings.MonitoredTaskGraphs,
                TaskNodeThresholdMs = _loadingMonitoringSettings.TaskNodeThresholdMs,
                SeparateLoadingEventsCategories = _loadingMonitoringSettings.SeparateLoadingEventsCategories
            });
        }
    }
}
