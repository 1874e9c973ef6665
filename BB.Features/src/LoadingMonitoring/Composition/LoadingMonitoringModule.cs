/*
 * Registers the full loading-monitoring pipeline from cached application settings. When disabled,
 * only a settings registration and a stub initializer are added. When enabled, it adds the
 * processors, LoadingMonitoringService as the initializer, and decorators around the API logger,
 * the controller factory, the event stream and the static-data storage. It also adds one reporter
 * per reporting flag. Reporters and processors share the aggregator and context registered by
 * LoadingMonitoringBaseModule.
 */
using ApiCommunication.Logger;
using BB.Controllers;
using BB.Features.Composition.Infra;
using BB.Features.Infra;
using BB.Features.Settings;
using BB.Features.StaticDataCache;
using EventStream;
using Ioc;

namespace BB.Features.LoadingMonitoring.Composition
{
    public class LoadingMonitoringModule : ICompositionModule
    {
        private readonly IEventStream _eventStream;
        private readonly LoadingMonitoringEventAggregator _eventAggregator;
        private readonly LoadingMonitoringCachedSettings _settings;

        public LoadingMonitoringModule(
            ApplicationSettings applicationSettings,
            IEventStream eventStream,
            LoadingMonitoringEventAggregator eventAggregator)
        {
            _eventStream = eventStream;
            _eventAggregator = eventAggregator;
            // The settings are read once here, so Load sees the values as they were when the
            // module was constructed.
            _settings = new LoadingMonitoringCachedSettings(applicationSettings);
        }

        public void Load(ContainerBuilder builder)
        {
            if (!_settings.Enabled)
            {
                // This path registers the settings type rather than the instance built above, so
                // the container constructs its own.
                builder.Register<ILoadingMonitoringSettings, LoadingMonitoringCachedSettings>();
                builder.Register<ILoadingMonitoringInitializer, StubLoadingMonitoringInitializer>().SingleInstance();
                return;
            }

            builder.RegisterInstance<ILoadingMonitoringSettings>(_settings);
            builder.Register<ILoadingMonitoringProcessor, LoadingMonitoringEventsProcessor>().As<ILoadingMonitoringEventsProcessor>().SingleInstance();
            builder.Register<ILoadingMonitoringProcessor, LoadingMonitoringGamePauseProcessor>().SingleInstance();
            builder.Register<ILoadingMonitoringProcessor, LoadingMonitoringControllersProcessor>().SingleInstance();
            builder.Register<ILoadingMonitoringProcessor, LoadingMonitoringControllerStateProcessor>().As<ILoadingMonitoringControllerStateProcessor>().SingleInstance();
            builder.Register<ILoadingMonitoringInitializer, LoadingMonitoringService>().SingleInstance();
            builder.RegisterDecorator<IApiLogger, ApiLoggerLoadingMonitoringDecorator>();
            builder.RegisterDecorator<IControllerFactory, ControllerFactoryLoadingDecorator>();
            // The event stream is wrapped as an instance around the stream captured in the
            // constructor, not through RegisterDecorator, and then registered as IEventStream.
            builder.RegisterInstance(new EventStreamLoadingMonitoringDecorator(_eventStream, _eventAggregator)).As<IEventStream>();
            builder.Register<ITaskNodeExecutionObserver, LoadingMonitoringTaskNodeExecutionObserver>();
            builder.RegisterDecorator<IStaticDataStorageFacade, LoadingMonitoringStaticDataStorageFacadeDecorator>();

            if (_settings.SendSeparateLoadingEvents)
            {
                builder.Register<ILoadingMonitoringReporter, LoadingMonitoringSeparateEventsReporter>().SingleInstance();
            }

            // Both flags may be on, which gives two ILoadingMonitoringReporter registrations.
            if (_settings.SendTotalReport)
            {
                builder.Register<ILoadingMonitoringReporter, LoadingMonitoringTotalEventsReporter>().SingleInstance();
            }
        }
    }
}
