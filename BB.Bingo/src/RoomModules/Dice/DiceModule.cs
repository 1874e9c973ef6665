/*
 * Registers the dice room module with the container in two stages. Load registers a bootstrapper
 * for IDiceInfoProvider that is given LoadAtBootstrap as its own composition module, a data
 * converter, and the info provider itself. The info provider is exposed both as IDiceInfoProvider
 * and as IModuleCollector, with one shared instance per "Bingo" lifetime scope. LoadAtBootstrap
 * holds the rest: controllers, views, the path resolver, and the round-summary state factory.
 */
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Dice.BuyCardIndicator;
using BB.Bingo.RoomModules.Dice.Common;
using BB.Bingo.RoomModules.Dice.PreRoundTopWidget;
using BB.Bingo.RoomModules.Dice.PreRoundTopWidget.Views;
using BB.Bingo.RoomModules.Dice.PreRoundWidget;
using BB.Bingo.RoomModules.Dice.PreRoundWidget.Views;
using BB.Bingo.RoomModules.Dice.RoundSummary;
using BB.Bingo.RoomModules.Dice.RoundSummary.Views;
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Features.Composition;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.Dice
{
    public class DiceModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            // LoadAtBootstrap is wrapped in a ModuleSource and passed as the ICompositionModule
            // parameter, so these registrations are handed to the bootstrapper instead of being
            // made here.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IDiceInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            
            builder.Register<IDiceDataConverter, DiceDataConverter>();
            
            builder.Register<IDiceInfoProvider, DiceInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
        }

        private static void LoadAtBootstrap(Ioc.ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<DiceModuleController, IDiceInfoProvider>>();
            // The controller's IBingoRoomLayoutView argument is resolved by the name
            // "BingoRoomLayout" rather than by type alone.
            builder.RegisterController<DiceModuleController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<IDiceViewsFactory, DiceViewsFactory>();
            
            // A single resolver instance per "Bingo" scope answers all four mod path resolver
            // interfaces, so idle, pick, sound and summary lookups share its state.
            builder.Register<IDicePathResolver, DicePathResolver>()
                .As<IModIdlePathResolver>()
                .As<IModPickPathResolver>()
                .As<IModSoundPathResolver>()
                .As<IModSummaryPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");
            
            builder.RegisterController<DiceBuyCardIndicatorController>();
            
            // The views are registered as externally owned, so disposing them is left to the code
            // that creates them.
            builder.Register<IDicePreRoundWidgetView, DicePreRoundWidgetView>()
                .ExternallyOwned();
            
            builder.Register<IDicePreRoundTopWidgetView, DicePreRoundTopWidgetView>()
                .ExternallyOwned();

            builder.Register<IDiceSummaryView, DiceSummaryView>()
                .ExternallyOwned();

            builder.Register<IDiceFlyingView, DiceFlyingView>()
                .ExternallyOwned();

            builder.RegisterController<DicePreRoundWidgetController>();
            builder.RegisterController<DicePreRoundTopWidgetController>();

            builder.Register<DiceProgressState>();
            builder.Register<IRoundSummaryStatesSetFactory, DiceStatesFactory>();
        }
    }
}
