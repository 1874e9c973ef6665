/*
 * Registers the select-bundles settings, one instance for each authenticated lifetime scope.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.SelectBundles.Composition
{
    public class SelectBundlesModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<ISelectBundlesSettings, SelectBundlesSettings>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
        }
    }
}
