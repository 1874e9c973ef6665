/*
 * Feeds the collection-mechanics registrations to the container builder. Load runs when the
 * container is composed, while LoadAtBootstrap is only wrapped in a ModuleSource and handed to the
 * bootstrapper for later. The bootstrapper is typed on the info provider, which is also exposed as
 * an IModuleCollector. Controllers that place views in the room get the layout view registered
 * under the name BingoRoomLayout.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Round.EndFlow.Steps;
using BB.Bingo.RoomModules.CollectionMechanics.CollectionRack;
using BB.Bingo.RoomModules.CollectionMechanics.CollectionRack.Cards;
using BB.Bingo.RoomModules.CollectionMechanics.CollectionRack.Cards.Views;
using BB.Bingo.RoomModules.CollectionMechanics.CollectionRack.Puzzles;
using BB.Bingo.RoomModules.CollectionMechanics.CollectionRack.Puzzles.Views;
using BB.Bingo.RoomModules.CollectionMechanics.Common;
using BB.Bingo.RoomModules.CollectionMechanics.PreRound;
using BB.Bingo.RoomModules.CollectionMechanics.PreRound.Views;
using BB.Bingo.RoomModules.CollectionMechanics.RoundSummary;
using BB.Device;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.CollectionMechanics
{
    /// <summary>
    /// Registers the CollectionMechanics feature in two stages: its info provider and data converter now, its
    /// controllers, services and views only when the module bootstraps.
    /// </summary>
    internal class CollectionMechanicsModule : ICompositionModule
    {
        private readonly IDeviceInfo _deviceInfo;

        public CollectionMechanicsModule(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        public void Load(ContainerBuilder builder)
        {
            // LoadAtBootstrap does not run here; the ModuleSource holds it so the bootstrapper can
            // apply it when it runs.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<ICollectionMechanicsInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            builder.Register<ICollectionMechanicsDataConverter, CollectionMechanicsDataConverter>();
            // One instance per Bingo lifetime scope, so within that scope the same provider also
            // serves as an IModuleCollector.
            builder.Register<ICollectionMechanicsInfoProvider, CollectionMechanicsInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
        }

        private void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<CollectionMechanicsModuleController, ICollectionMechanicsInfoProvider>>();
            builder.RegisterController<CollectionMechanicsModuleController>();
            // Each rack controller is registered next to its view. The rack controllers and the
            // pre-round widget controller resolve the layout view by the name BingoRoomLayout.
            builder.RegisterController<CollectionRackController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<ICollectionRackView, CollectionRackView>().ExternallyOwned();
            builder.RegisterController<CollectionMechanicsRackController>();
            builder.RegisterController<PuzzleRackController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<IPuzzleRackView, PuzzleRackView>().ExternallyOwned();
            // One resolver per Bingo scope. The module controller uses it for its bundles and its
            // config path.
            builder.Register<CollectionMechanicsPathResolver>().As<ICollectionMechanicsPathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<ICollectionMechanicsViewFactory, CollectionMechanicsViewFactory>();
            builder.RegisterController<CollectionMechanicsPreRoundWidgetController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<ICollectionMechanicsPreRoundWidgetView, CollectionMechanicsPreRoundWidgetView>().ExternallyOwned();
            // The round end's next-tier step of a puzzle city (the module controller claims its slot there).
            builder.RegisterByPriority<IShowNextTierCommand, ShowNextTierForPuzzleCommand, ShowNextTierPriority>("ShowNextTierPopup", ShowNextTierPriority.Puzzle);
        }
    }
}
