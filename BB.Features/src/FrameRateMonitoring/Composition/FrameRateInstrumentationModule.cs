/*
 * Registers a singleton frame rate monitor and an initializer scoped to the Authenticated lifetime
 * scope, but only when the framerate_instrumentation:enabled flag is true.
 */
using BB.Features.Composition.Infra;
using DynamicConfig;
using Ioc;

namespace BB.Features.FrameRateMonitoring.Composition
{
    public class FrameRateInstrumentationModule : ICompositionModule
    {
        private readonly bool _isEnabled;

        public FrameRateInstrumentationModule(IDynamicConfig dynamicConfig)
        {
            // The flag is read once, at construction, so a later config change does not alter what
            // Load registers.
            _isEnabled = dynamicConfig.Get<bool>("framerate_instrumentation:enabled");
        }

        public void Load(ContainerBuilder container)
        {
            if (!_isEnabled)
                return;

            container.Register<IFrameRateMonitor, FrameRateMonitor>().SingleInstance();
            container.Register<IAuthScopeInitializer, FrameRateInstrumentation>().InstancePerMatchingLifetimeScope("Authenticated");
        }
    }
}
