/*
 * Composes the balloons feature in two stages. Load registers only the bootstrapper, the info
 * provider and the data converter, and hands LoadAtBootstrap to the bootstrapper, wrapped in a
 * ModuleSource, as its ICompositionModule parameter. The other registrations exist only once that
 * second module is loaded.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Balloons.BffBadge;
using BB.Bingo.RoomModules.Balloons.BffBadge.Views;
using BB.Bingo.RoomModules.Balloons.Common;
using BB.Bingo.RoomModules.Balloons.Common.Communication;
using BB.Bingo.RoomModules.Balloons.Round;
using BB.Bingo.RoomModules.Balloons.Round.Views;
using BB.Bingo.RoomModules.Balloons.RoundSummary;
using BB.Bingo.RoomModules.Balloons.RoundSummary.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.Balloons
{
    /// <summary>
    /// Registers the balloons room feature: its info provider and data converter now, its
    /// controllers, service, views and round-summary state when the module bootstraps.
    /// </summary>
    internal class BalloonsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // TypedParameter matches the bootstrapper's constructor parameter by its type,
            // ICompositionModule, so LoadAtBootstrap is the module it gets.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IBalloonsInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            // One provider per "Bingo" scope is both the feature's info source and a module
            // collector, so what Collect stores is what IBalloonsInfoProvider users read.
            builder.Register<IBalloonsInfoProvider, BalloonsInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IBalloonsDataConverter, BalloonsDataConverter>();
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<BalloonsModuleController, IBalloonsInfoProvider>>();
            // The layout view is resolved by the name "BingoRoomLayout", not by its type alone, as
            // in the round controller below.
            builder.RegisterController<BalloonsModuleController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            // Path resolver and communication service are shared per "Bingo" scope, so the
            // feature's controllers and views use one instance of each.
            builder.Register<IBalloonsPathResolver, BalloonsPathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IBalloonsViewsFactory, BalloonsViewsFactory>();
            builder.Register<IBalloonsCommunicationService, BalloonsCommunicationService>().InstancePerMatchingLifetimeScope("Bingo");

            builder.RegisterController<BalloonsRoundController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<IBalloonPresenter, BalloonPresenter>();
            builder.Register<IBalloonsRouteView, BalloonsRouteView>().ExternallyOwned();
            builder.Register<IBalloonsItemView, BalloonsItemView>().ExternallyOwned();

            builder.RegisterController<BalloonsPreGameBffBadgeController>();
            builder.Register<IBalloonsBffBadgeContainerView, BalloonsBffBadgeContainerView>().ExternallyOwned();
            builder.Register<IBalloonsBffBadgeView, BalloonsBffBadgeView>().ExternallyOwned();

            builder.Register<IRoundSummaryStatesSetFactory, BalloonsStatesFactory>();
            // The rewards state is registered as its own class, so it can be resolved by its
            // concrete type.
            builder.Register<BalloonsRoundRewardsState>();
            builder.Register<IBalloonsRoundRewardsView, BalloonsRoundSummaryView>().ExternallyOwned();
        }
    }
}
