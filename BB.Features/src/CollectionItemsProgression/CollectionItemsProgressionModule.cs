/*
 * Registers the collection items progression settings so that each lifetime scope tagged
 * Authenticated shares one instance.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.CollectionItemsProgression
{
    public class CollectionItemsProgressionModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<ICollectionItemsProgressionSettings, CollectionItemsProgressionSettings>()
                .InstancePerMatchingLifetimeScope("Authenticated");
        }
    }
}
