/*
 * Registers the PickCrab room module with the container in two stages. Load runs up front and
 * registers only three things: a bootstrapper, the info provider and the data converter. The
 * bootstrapper receives LoadAtBootstrap wrapped in a ModuleSource. LoadAtBootstrap registers the
 * controllers, views, path resolver and round-summary pieces that the bootstrapper works with.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.PickCrab.BuyCardIndicator;
using BB.Bingo.RoomModules.PickCrab.Common;
using BB.Bingo.RoomModules.PickCrab.PreRound;
using BB.Bingo.RoomModules.PickCrab.PreRound.Views;
using BB.Bingo.RoomModules.PickCrab.RoundSummary;
using BB.Bingo.RoomModules.PickCrab.RoundSummary.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.PickCrab
{
    public class PickCrabModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The bootstrapper is typed on IPickCrabInfoProvider and is handed LoadAtBootstrap as
            // its ICompositionModule parameter, so that second set of registrations stays apart
            // from the ones made here.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IPickCrabInfoProvider>>().WithParameter(
                new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            // One info provider is shared per "Bingo" lifetime scope, and it is also exposed as
            // IModuleCollector.
            builder.Register<IPickCrabInfoProvider, PickCrabInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IPickCrabDataConverter, PickCrabDataConverter>();
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            // The controller receives the room layout view registered under the name
            // "BingoRoomLayout", not an unnamed one.
            builder.RegisterController<PickCrabModuleController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<PickCrabModuleController, IPickCrabInfoProvider>>();

            // A single resolver instance per "Bingo" scope serves all five path-resolver
            // interfaces, so each consumer in that scope gets the same object.
            builder.Register<PickCrabPathResolver>().As<IPickCrabPathResolver>().As<IModIdlePathResolver>()
                .As<IModPickPathResolver>().As<IModSoundPathResolver>().As<IModSummaryPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IPickCrabViewsFactory, PickCrabViewsFactory>();

            builder.RegisterController<PickCrabBuyCardIndicatorController>();

            builder.RegisterController<PickCrabPreRoundBalanceWidgetController>();
            // ExternallyOwned means the container does not dispose this view; whoever obtains it
            // owns its lifetime.
            builder.Register<IPickCrabPreRoundBalanceWidgetView, PickCrabPreRoundBalanceWidgetView>().ExternallyOwned();
            
            builder.Register<IRoundSummaryStatesSetFactory, PickCrabStatesFactory>();
            builder.Register<PickCrabState>();
            builder.Register<IPickCrabSummaryView, PickCrabSummaryView>().ExternallyOwned();
        }
    }
}
