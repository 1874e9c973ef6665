/*
 * Registers the slot map's scoped services: animation factory and executor, sections manager and
 * tab city selector. It also wires the initial position provider and section enumerator, and
 * registers SlotsMapController. Scoped registrations live once per lifetime scope tagged
 * "SlotMap".
 */
using BB.App.Map.Assets;
using BB.App.Map.Sections;
using BB.App.Map.Slots;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.App.Map.Composition
{
    public class SlotMapModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IMapAnimationFactory, MapAnimationFactory>()
                .InstancePerMatchingLifetimeScope("SlotMap");

            container.Register<IMapSectionsManager, MapSectionsManager>()
                .InstancePerMatchingLifetimeScope("SlotMap");

            container.Register<IMapAnimationExecutor, SlotMapAnimationExecutor>()
                .InstancePerMatchingLifetimeScope("SlotMap");
            
            container.Register<ITabCitySelector, TabCitySelector>()
                .InstancePerMatchingLifetimeScope("SlotMap");
            
            // Forwards to the IMapInitialPositionProvider registered under the "SlotMap" key,
            // which must exist for resolution to succeed.
            container.RegisterDelegate(c => c.ResolveKeyed<IMapInitialPositionProvider>("SlotMap"));
            // The concrete SlotsMapSectionEnumerator must itself be resolvable for this forwarding
            // to work.
            container.RegisterDelegate<IMapSectionEnumerator>(c => c.Resolve<SlotsMapSectionEnumerator>());
            
            container.RegisterController<SlotsMapController>();
        }
    }
}
