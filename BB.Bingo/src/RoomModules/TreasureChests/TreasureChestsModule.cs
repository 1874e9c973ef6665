/*
 * Registers the treasure chest module with the container. It adds the branded chest decorator,
 * factory and state, then the ordinary chest factory, state and views, and one path resolver type
 * exposed under several resolver interfaces.
 */
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.TreasureChests.BrandedChest.Round;
using BB.Bingo.RoomModules.TreasureChests.BrandedChest.RoundSummary;
using BB.Bingo.RoomModules.TreasureChests.Common;
using BB.Bingo.RoomModules.TreasureChests.OrdinaryChest.RoundSummary;
using BB.Bingo.RoomModules.TreasureChests.OrdinaryChest.RoundSummary.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.TreasureChests
{
    public class TreasureChestsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterDecorator<ICellModsViewFactory, BrandedCellModsViewFactory>();
            builder.Register<IRoundSummaryStatesSetFactory, BrandedChestsStateFactory>();
            builder.Register<BrandedChestsState>();

            // Ordinary chests register against the same factory interface as the branded ones
            // above.
            builder.Register<IRoundSummaryStatesSetFactory, ChestsStateFactory>();
            builder.Register<ChestsState>();
            builder.Register<IChestPartialView, ChestPartialView>().ExternallyOwned();
            builder.RegisterContentView<IChestStateView, ChestStateView>();
            // One resolver type answers the chest-specific interface and the idle, show-animation,
            // pick and summary path lookups.
            builder.Register<ITreasureChestsPathResolver, TreasureChestsPathResolver>()
                .As<IModIdlePathResolver>()
                .As<IModShowAnimPathResolver>()
                .As<IModPickPathResolver>()
                .As<IModSummaryPathResolver>();
        }
    }
}
