/*
 * Registers the bingo map's scoped services: animation factory and executor, sections manager, tab
 * city selector, and the city unlock animation services. It also wires the initial position
 * provider and section enumerator, and registers BingoMapController. Scoped registrations live
 * once per lifetime scope tagged "BingoMap". It matches SlotMapModule except for the executor, the
 * enumerator, the controller and the two bingo-only animation services.
 */
using BB.App.Games;
using BB.App.Map.Assets;
using BB.App.Map.Bingo;
using BB.App.Map.Processors;
using BB.App.Map.Sections;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.App.Map.Composition
{
    public class BingoMapModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IMapAnimationFactory, MapAnimationFactory>()
                .InstancePerMatchingLifetimeScope("BingoMap");

            container.Register<IMapSectionsManager, MapSectionsManager>()
                .InstancePerMatchingLifetimeScope("BingoMap");

            container.Register<IMapAnimationExecutor, BingoMapAnimationExecutor>()
                .InstancePerMatchingLifetimeScope("BingoMap");

            container.Register<ITabCitySelector, TabCitySelector>()
                .InstancePerMatchingLifetimeScope("BingoMap");
            
            // Forwards IMapInitialPositionProvider to the instance registered under the "BingoMap"
            // key. That keyed registration must exist or resolution fails.
            container.RegisterDelegate(c => c.ResolveKeyed<IMapInitialPositionProvider>("BingoMap"));
            // Maps the interface to the concrete BingoMapSectionEnumerator. The concrete type must
            // itself be resolvable from the container.
            container.RegisterDelegate<IMapSectionEnumerator>(c => c.Resolve<BingoMapSectionEnumerator>());
            
            container.RegisterController<BingoMapController>();
            
            container.Register<IBingoCityUnlockAnimator, BingoCityUnlockAnimator>()
                .InstancePerMatchingLifetimeScope("BingoMap");

            container.Register<IBingoMapAnimationService, BingoMapAnimationService>()
                .InstancePerMatchingLifetimeScope("BingoMap");
        }
    }
}
