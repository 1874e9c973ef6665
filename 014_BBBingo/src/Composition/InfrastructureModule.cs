using BB.Bingo.Common.Managers.Picks.MultiPick;
using BB.Bingo.Common.Managers.Picks.OnePick;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.ObservableRepository;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.Room.Common.Mods.PathFinders;
using BB.Bingo.Room.Modules.Features.FreezeDetector;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.Composition
{
    /// <summary>
    /// Registers the room's shared services that the card and feature modules use: the room's data
    /// and priorities, the cell mods' views, the path finders over the resolvers the feature
    /// modules add, the mods' sound players and the round freeze detector.
    /// </summary>
    internal class InfrastructureModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The room's data and the priorities the modules register their parts with are shared by
            // every module of one "Bingo" scope.
            builder.Register<IBingoDataObservableRepository, BingoDataObservableRepository>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IBingoRoomPriorityService, BingoRoomPriorityService>().InstancePerMatchingLifetimeScope("Bingo");

            // TreasureChestsModule decorates the cell mods' view factory.
            builder.Register<ICellModsViewFactory, CellModsViewFactory>();
            builder.Register<IModsSummaryViewFactory, ModsSummaryViewFactory>();

            builder.Register<IModCellPathFinder, ModCellPathFinder>();
            builder.Register<IModSummaryPathFinder, ModSummaryPathFinder>();
            builder.Register<IModSoundPathFinder, ModSoundPathFinder>();

            // The mods' sound players are kept per "Bingo" scope, one per mod and sounds, and play
            // on the room layout registered under the name "BingoRoomLayout".
            builder.Register<IFeatureModsSoundsPlayersRepository, FeatureModsSoundsPlayersRepository>()
                .InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IFeatureModsSoundPlayerProvider, FeatureModsSoundPlayerProvider>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            // One round freeze detector per "Bingo" scope, which the disconnect indicator and the
            // features' cards listen to.
            builder.Register<IRoundFreezeDetector, RoundFreezeDetector>().InstancePerMatchingLifetimeScope("Bingo");

            // The timed pick managers the feature mini-games (pirate, lights on, secret key; hammer,
            // pyramid, thanksgiving, women soccer) pick with.
            builder.Register<IMultiItemsAutoPickManagerFactory, MultiItemsAutoPickManagerFactory>();
            builder.Register<IOneItemAutoPickManagerFactory, OneItemAutoPickManagerFactory>();
        }
    }
}
