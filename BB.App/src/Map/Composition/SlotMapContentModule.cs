/*
 * Registers the map content services for the lifetime scope tagged "SlotMap": the content factory
 * plus level and achievements label processors. Each resolves once per scope carrying that tag,
 * and both label processors share the IMapCityLabelProcessor service.
 */
using BB.App.Map.Assets;
using BB.App.Map.Processors;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.App.Map.Composition
{
    public class SlotMapContentModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IMapContentFactory, MapContentFactory>()
                .InstancePerMatchingLifetimeScope("SlotMap");

            container.Register<IMapCityLabelProcessor, LevelLabelProcessor>()
                .InstancePerMatchingLifetimeScope("SlotMap");

            container.Register<IMapCityLabelProcessor, AchievementsLabelProcessor>()
                .InstancePerMatchingLifetimeScope("SlotMap");
        }
    }
}
