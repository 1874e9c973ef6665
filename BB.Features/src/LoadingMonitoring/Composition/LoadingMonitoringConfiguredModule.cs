/*
 * Gates LoadingMonitoringModule so that its registrations are added only when monitoring is
 * enabled and the initializer has not yet run.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.LoadingMonitoring.Composition
{
    public class LoadingMonitoringConfiguredModule : ICompositionModule
    {
        private readonly ILoadingMonitoringSettings _monitoringSettings;
        private readonly ILoadingMonitoringInitializer _loadingMonitoringInitializer;
        private readonly LoadingMonitoringModule _loadingMonitoringModule;

        public LoadingMonitoringConfiguredModule(
            ILoadingMonitoringSettings monitoringSettings,
            ILoadingMonitoringInitializer loadingMonitoringInitializer,
            LoadingMonitoringModule loadingMonitoringModule)
        {
            _monitoringSettings = monitoringSettings;
            _loadingMonitoringInitializer = loadingMonitoringInitializer;
            _loadingMonitoringModule = loadingMonitoringModule;
        }

        public void Load(ContainerBuilder builder)
        {
            // A second Load after Initialize has run does nothing, so the monitoring services are
            // not registered again.
            if (!_monitoringSettings.Enabled || _loadingMonitoringInitializer.Initialized) return;

            _loadingMonitoringModule.Load(builder);
        }
    }
}
