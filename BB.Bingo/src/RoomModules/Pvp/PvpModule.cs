/*
 * Registers the PvP room module with the container in two stages. Load registers a bootstrapper,
 * the info provider and the data converter straight away. It hands LoadAtBootstrap to the
 * bootstrapper wrapped in a ModuleSource, so the controller, views, path resolver, event
 * aggregator and summary states are registered only when that bootstrapper runs. Registrations
 * scoped with InstancePerMatchingLifetimeScope("Bingo") give one shared instance per "Bingo" scope
 * to everything resolved inside it.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Pvp.BuyCardIndicator;
using BB.Bingo.RoomModules.Pvp.Common;
using BB.Bingo.RoomModules.Pvp.Common.Models;
using BB.Bingo.RoomModules.Pvp.Common.RoundSummary;
using BB.Bingo.RoomModules.Pvp.Common.RoundSummary.Views;
using BB.Bingo.RoomModules.Pvp.PreRound;
using BB.Bingo.RoomModules.Pvp.PreRound.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.Composition.Infra;
using BB.Features.Pvp;
using BB.Features.ResourceConfig;
using Ioc;
using XLog;

namespace BB.Bingo.RoomModules.Pvp
{
    public class PvpModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The bootstrapper is typed on IPvpInfoProvider and receives LoadAtBootstrap as its
            // ICompositionModule parameter, which defers the second stage of registrations.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IPvpInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule),
                    new ModuleSource(LoadAtBootstrap)));

            // One provider per "Bingo" scope, also exposed as IModuleCollector, so both lookups
            // return the same object holding config and round data.
            builder.Register<IPvpInfoProvider, PvpInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");

            builder.Register<IPvpDataConverter, PvpDataConverter>();
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            // The layout view dependency comes from the registration named "BingoRoomLayout"
            // rather than from a lookup by type alone.
            builder.RegisterController<PvpModuleController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            builder.Register<IModuleControllerFactory,
                ModuleControllerFactory<PvpModuleController, IPvpInfoProvider>>();
            builder.RegisterController<PvpBuyCardIndicatorController>();
            builder.RegisterController<PvpPreRoundBalanceWidgetController>();
            builder.Register<IPvpPreRoundBalanceWidgetView, PvpPreRoundBalanceWidgetView>().ExternallyOwned();
            builder.Register<IPvpViewsFactory, PvpViewsFactory>();
            // One resolver instance per "Bingo" scope answers all five interfaces, so every path
            // lookup shares the same logic and state.
            builder.Register<PvpPathResolver>()
                .As<IPvpPathResolver, IModSummaryPathResolver, IModSoundPathResolver, IModIdlePathResolver,
                    IModPickPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");
            // Scoped so the controller and any other subscriber in the same Bingo scope receive
            // events from one shared aggregator.
            builder.Register<IPvpRoomEventAggregator, PvpRoomEventAggregator>()
                .InstancePerMatchingLifetimeScope("Bingo");

            builder.Register<IPvpSummaryView, PvpSummaryView>()
                .ExternallyOwned();

            builder.Register<PvpProgressState>();
            builder.Register<IRoundSummaryStatesSetFactory, PvpStatesFactory>();
        }
    }
}
