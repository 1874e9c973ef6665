/*
 * Registers the map content services for the lifetime scope tagged "BingoMap": the content factory
 * and the city label processors. Each resolves once per scope carrying that tag. Which
 * achievements label processor is used depends on a collection-items-progression setting, read at
 * resolve time.
 */
using BB.App.Map.Assets;
using BB.App.Map.Processors;
using BB.Features.CollectionItemsProgression;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.App.Map.Composition
{
    public class BingoMapContentModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IMapContentFactory, MapContentFactory>()
                .InstancePerMatchingLifetimeScope("BingoMap");

            // LockLabelProcessor is registered unconditionally, next to the conditional
            // registration below, under the same IMapCityLabelProcessor service.
            container.Register<IMapCityLabelProcessor, LockLabelProcessor>()
                .InstancePerMatchingLifetimeScope("BingoMap");

            // Picks one of the two processor types from
            // ICollectionItemsProgressionSettings.Enabled. The predicate resolves the settings
            // from the container, so they must be registered wherever this scope is built.
            container.RegisterBasedOnCondition<IMapCityLabelProcessor,
                        CollectionItemsProgressionAchievementsLabelProcessor, AchievementsWithStarsLabelProcessor>(
                    c => c.Resolve<ICollectionItemsProgressionSettings>().Enabled, false)
                .InstancePerMatchingLifetimeScope("BingoMap");
        }
    }
}
