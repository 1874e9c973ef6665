using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.Room.Common.Mods.PathFinders;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.Composition
{
    /// <summary>
    /// Registers the room's shared cell-mod services that the card and feature modules use: the
    /// mods' views, the path finders over the resolvers the feature modules add, and the mods'
    /// sound players.
    /// </summary>
    internal class InfrastructureModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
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
        }
    }
}
