/*
 * Adds the frame rate monitoring feature to the container when the framerate_monitoring:enabled
 * flag, read once at construction, is true; otherwise it registers nothing. It decorates the UI
 * and controller factories so that created views and controllers can be described. The detector,
 * reporter, settings and creation info repository are scoped to the Authenticated lifetime scope,
 * while the dispatcher, monitor and scene info provider are singletons.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Composition.Infra;
using DynamicConfig;
using Ioc;
using Monosyne;

namespace BB.Features.FrameRateMonitoring.Composition
{
    public class FrameRateMonitoringModule : ICompositionModule
    {
        private readonly bool _isEnabled;

        public FrameRateMonitoringModule(IDynamicConfig dynamicConfig)
        {
            _isEnabled = dynamicConfig.Get<bool>("framerate_monitoring:enabled");
        }

        public void Load(ContainerBuilder container)
        {
            if (!_isEnabled)
                return;

            container.RegisterDecorator<IUiFactory, UiFactoryMetadataInfoDecorator>();
            // One shared instance backs both interfaces, so events the UI factory decorator
            // dispatches reach the scene info provider, which subscribes through the notifier
            // interface.
            container.Register<FrameRateDropDetectorEventDispatcher>().As<IFrameRateDropDetectorEventDispatcher>().As<IFrameRateDropDetectorEventNotifier>().SingleInstance();
            container.Register<IFrameRateDropDetectorCreationInfoRepository, FrameRateDropDetectorCreationInfoRepository>().InstancePerMatchingLifetimeScope("Authenticated");
            container.Register<IFrameRateMonitorReporter, FrameRateMonitorReporter>().InstancePerMatchingLifetimeScope("Authenticated");
            container.Register<IFrameRateMonitor, FrameRateMonitor>().SingleInstance();
            container.Register<IFrameRateSceneInfoProvider, FrameRateSceneInfoProvider>().SingleInstance();
            // The detector's IFramePulse argument is resolved using the key FramePulse instead of
            // being left to default resolution.
            container.Register<FrameRateDropDetector>().As<IAuthScopeInitializer>().WithParameter(new ResolvedParameter(typeof(IFramePulse), "FramePulse")).InstancePerMatchingLifetimeScope("Authenticated");
            container.RegisterDecorator<IControllerFactory, ControllerFactoryInfoDecorator>();
            container.Register<IFrameRateMonitoringSettings, FrameRateMonitoringSettings>().InstancePerMatchingLifetimeScope("Authenticated");
        }
    }
}
