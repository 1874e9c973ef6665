/*
 * Registers one FeatureSystemObserver per "Authenticated" scope, exposed both as an auth-scope
 * initializer and as IFeatureSystemObserver, so within that scope both interfaces reach the same
 * instance.
 */
using BB.App.FeaturedSystemObserver;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.App.Composition
{
    public class FeaturesSystemObserverModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder container)
        {
            container.Register<FeatureSystemObserver>().As<IAuthScopeInitializer>().As<IFeatureSystemObserver>()
                .InstancePerMatchingLifetimeScope("Authenticated");
        }
    }
}
