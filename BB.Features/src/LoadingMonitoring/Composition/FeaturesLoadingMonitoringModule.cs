/*
 * Registers loading-monitoring services from dynamic config, where the settings are read once when
 * the module is constructed. Load first checks Enabled. Processors and decorators are added only
 * when at least one reporting mode is on. The settings instance and a singleton
 * FeaturesLoadingMonitoringService are always registered once enabled. One IFeaturesReporter is
 * added for each reporting flag that is set.
 */
using ApiCommunication.Logger;
using BB.Assets;
using BB.Controllers;
using BB.Features.Composition.Infra;
using BB.Features.Infra;
using BB.Features.Resources.Remote;
using BB.Features.Utils.ControllerInitializer;
using BB.Utils;
using DynamicConfig;
using Ioc;

namespace BB.Features.LoadingMonitoring.Composition
{
    public class FeaturesLoadingMonitoringModule : ICompositionModule
    {
        private readonly IFeaturesLoadingMonitoringSettings _settings;
        private readonly ILoadingMonitoringProcessor[] _processors;

        public FeaturesLoadingMonitoringModule(IDynamicConfig dynamicConfig, ILoadingMonitoringProcessor[] processors)
        {
            _processors = processors;
            _settings = new FeaturesLoadingMonitoringSettings(dynamicConfig);
        }

        public void Load(ContainerBuilder builder)
        {
            // When disabled, nothing is registered here, not even the settings instance.
            if (!_settings.Enabled) return;

            // Processors and decorators only produce events, so they are skipped when no reporter
            // would consume them.
            if (_settings.SendSeparateLoadingEvents || _settings.SendTotalReport)
            {
                RegisterProcessors(builder);
            }

            builder.RegisterInstance<IFeaturesLoadingMonitoringSettings>(_settings);
            builder.Register<IAuthScopeControllerInitializer, FeaturesLoadingMonitoringService>().SingleInstance();

            if (_settings.SendSeparateLoadingEvents)
            {
                builder.Register<IFeaturesReporter, FeaturesLoadingMonitoringSeparateEventsReporter>().SingleInstance();
            }

            // Both flags may be on, which gives two IFeaturesReporter registrations.
            if (_settings.SendTotalReport)
            {
                builder.Register<IFeaturesReporter, FeaturesLoadingMonitoringTotalEventsReporter>().SingleInstance();
            }
        }

        private void RegisterProcessors(ContainerBuilder builder)
        {
            // The default processors and the logger, controller factory and task-node decorators
            // are registered only when the injected processors are IsNullOrEmpty. Otherwise none
            // of them are registered here.
            if (_processors.IsNullOrEmpty())
            {
                builder.Register<ILoadingMonitoringProcessor, LoadingMonitoringEventsProcessor>().As<ILoadingMonitoringEventsProcessor>().SingleInstance();
                builder.Register<ILoadingMonitoringProcessor, LoadingMonitoringGamePauseProcessor>().SingleInstance();
                builder.Register<ILoadingMonitoringProcessor, LoadingMonitoringControllersProcessor>().SingleInstance();
                builder.Register<ILoadingMonitoringProcessor, LoadingMonitoringControllerStateProcessor>().As<ILoadingMonitoringControllerStateProcessor>().SingleInstance();
                builder.RegisterDecorator<IApiLogger, ApiLoggerLoadingMonitoringDecorator>();
                builder.RegisterDecorator<IControllerFactory, ControllerFactoryLoadingDecorator>();
                builder.Register<ITaskNodeExecutionObserver, LoadingMonitoringTaskNodeExecutionObserver>();
            }

            // These two decorators are registered in both cases.
            builder.RegisterDecorator<IAsyncUiFactory, AsyncUiFactoryLoadingDecorator>();
            builder.RegisterDecorator<IRemoteResourceDownloader, RemoteResourceDownloaderLoadingDecorator>();
        }
    }
}
