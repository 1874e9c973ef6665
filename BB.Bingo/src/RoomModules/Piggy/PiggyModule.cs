/*
 * Registers the piggy module in two stages. Load runs at composition and registers the
 * bootstrapper, the converter and the info provider. LoadAtBootstrap is handed to the bootstrapper
 * as a ModuleSource and registers the controller, the views factory, the badge views and
 * controller, and the round summary pieces.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Modules.Common;
using BB.Features.Composition.Infra;
using BB.Bingo.RoomModules.Piggy.BffBadge;
using BB.Bingo.RoomModules.Piggy.BffBadge.Views;
using BB.Bingo.RoomModules.Piggy.Common;
using BB.Bingo.RoomModules.Piggy.Common.Models;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Piggy.RoundSummary;
using BB.Bingo.RoomModules.Piggy.RoundSummary.Views;
using Ioc;

namespace BB.Bingo.RoomModules.Piggy
{
    internal class PiggyModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // LoadAtBootstrap is wrapped as the ICompositionModule parameter, so its registrations
            // wait for the bootstrapper.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IPiggyModuleInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            builder.Register<PiggyBingoInfoConverter>();

            // One component is exposed both as IPiggyModuleInfoProvider and as IModuleCollector
            // and shared per matching "Bingo" scope. The collector that receives updates and the
            // provider that is read later are therefore the same instance within a room.
            builder.Register<IPiggyModuleInfoProvider, PiggyModuleInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<PiggyModuleController, IPiggyModuleInfoProvider>>();
            builder.RegisterController<PiggyModuleController>();

            builder.Register<IPiggyBingoViewsFactory, PiggyBingoViewsFactory>();

            builder.RegisterController<PiggyModuleController>();

            // These views are registered ExternallyOwned, which matches the factory marking the
            // resources it creates the same way.
            builder.Register<IPiggyBffBadgeContentView, PiggyBffBadgeContentView>()
                .ExternallyOwned();

            builder.Register<IPiggyBffBadgeTooltip, PiggyBffBadgeTooltip>()
                .ExternallyOwned();

            // The badge controller's layout view dependency is resolved by the name
            // "BingoRoomLayout".
            builder.RegisterController<PiggyPreGameBffBadgeController>()
                .WithResolveNamedParameter(typeof(Bingo.Room.Common.Layout.IBingoRoomLayoutView), "BingoRoomLayout");

            // The state factory adds the piggy state to the round summary. PiggyState is
            // registered so that the Func<PiggyStateParameters, PiggyState> delegate can construct
            // it.
            builder.Register<IRoundSummaryStatesSetFactory, RoundSummaryPiggyStateFactory>();
            builder.Register<IPiggyRoundSummaryAnimationView, PiggyRoundSummaryAnimationView>()
                .ExternallyOwned();
            builder.Register<PiggyState>();
        }
    }
}
