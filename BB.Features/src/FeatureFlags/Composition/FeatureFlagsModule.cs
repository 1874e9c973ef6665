/*
 * Wires the feature-flag services into the container so the facade and the processor share one
 * holder and one observer list per "Authenticated" lifetime scope.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.FeatureFlags.Composition
{
    internal class FeatureFlagsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IFeatureFlagsHolder, FeatureFlagsHolder>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            
            builder.Register<IFeatureFlagsObserverRegistrar, FeatureFlagsObserverRegistrar>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            
            builder.RegisterForDecorating<IFeatureFlagsFacade, FeatureFlagsFacade>();
            
            // Processing also resolves to the facade class, so flags stored through it are the
            // ones IsFeatureEnabled reads from the same scoped holder.
            builder.Register<IFeatureFlagsProcessor, FeatureFlagsFacade>();
      
        }
    }
}
