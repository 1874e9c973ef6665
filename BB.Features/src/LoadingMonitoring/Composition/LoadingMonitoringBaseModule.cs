/*
 * Sets up the shared pieces of loading monitoring: keyed settings, the configure command, the
 * context instance and the event aggregator instance passed in. It also registers the two modules
 * that hold the conditional registrations. Load also sets the monitoring clock's origin, so this
 * module must load before any time is measured.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.LoadingMonitoring.Composition
{
    public class LoadingMonitoringBaseModule : ICompositionModule
    {
        private readonly LoadingMonitoringEventAggregator _eventAggregator;

        public LoadingMonitoringBaseModule(LoadingMonitoringEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public void Load(ContainerBuilder builder)
        {
            builder.Register<ILoadingMonitoringSettings, LoadingMonitoringSettings>().Keyed("LoadingMonitoringBaseModule");
            // The command's ILoadingMonitoringSettings is resolved through the key used just
            // above.
            builder.Register<IConfigureLoadingMonitoringCommand, ConfigureLoadingMonitoringCommand>()
                .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(ILoadingMonitoringSettings), "LoadingMonitoringBaseModule");
            builder.Register<IFirstFrameRenderingMonitor, FirstFrameRenderingMonitor>();

            // Every later SinceStart reading is measured from this origin.
            LoadingMonitoringTime.StartTime = Time.AppStartTime;

            builder.RegisterInstance(new LoadingMonitoringContext()).As<ILoadingMonitoringContext>();
            builder.RegisterInstance(_eventAggregator).AsSelf();
            builder.Register<LoadingMonitoringModule>().AsSelf();
            builder.Register<LoadingMonitoringConfiguredModule>().AsSelf();
        }
    }
}
