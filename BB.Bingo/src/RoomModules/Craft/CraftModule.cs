/*
 * Registers the Craft room module with the container in two stages. Load registers the
 * bootstrapper, the data converter and the info provider. It hands LoadAtBootstrap to the
 * bootstrapper, wrapped as its ICompositionModule parameter, so the controllers, path resolver,
 * views and round-summary registrations go to the bootstrapper instead of being registered
 * directly here. The info provider and the path resolver are each shared per lifetime scope tagged
 * "Bingo", under every interface they are exposed as.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Craft.BuyCardIndicator;
using BB.Bingo.RoomModules.Craft.Common;
using BB.Bingo.RoomModules.Craft.RoundSummary;
using BB.Bingo.RoomModules.Craft.RoundSummary.Views;
using BB.Bingo.RoomModules.Craft.StartMinigameBadge;
using BB.Bingo.RoomModules.Craft.StartMinigameBadge.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.Craft
{
    public class CraftModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<ICraftInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule),
                    new ModuleSource(LoadAtBootstrap)));

            builder.Register<ICraftDataConverter, CraftDataConverter>();

            // Both ICraftInfoProvider and IModuleCollector resolve to this same CraftInfoProvider
            // object within a "Bingo" scope.
            builder.Register<CraftInfoProvider>()
                .As<ICraftInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<CraftModuleController, ICraftInfoProvider>>();

            builder.RegisterController<CraftModuleController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            builder.Register<CraftPathResolver>()
                .As<ICraftPathResolver>()
                .As<IModIdlePathResolver>()
                .As<IModPickPathResolver>()
                .As<IModSoundPathResolver>()
                .As<IModSummaryPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");

            builder.Register<ICraftViewsFactory, CraftViewsFactory>();
            builder.RegisterController<CraftBuyCardIndicatorController>();
            builder.RegisterController<CraftStartMiniGameBadgeController>();

            // These views are registered as externally owned, so the code that obtains them
            // disposes them itself, as CraftStartMiniGameBadgeController does in OnStop.
            builder.Register<ICraftStartMiniGameContainerView, CraftStartMiniGameContainerView>().ExternallyOwned();
            builder.Register<ICraftStartMiniGameBadgeView, CraftStartMiniGameBadgeView>().ExternallyOwned();
            builder.Register<ICraftSummaryView, CraftSummaryView>().ExternallyOwned();
            // Registering CraftState lets CraftStatesFactory receive a Func<CraftStateParameters,
            // CraftState> that builds it with each round's parameters.
            builder.Register<BB.Bingo.RoomModules.Craft.RoundSummary.CraftState>();
            builder.Register<IRoundSummaryStatesSetFactory, CraftStatesFactory>();
        }
    }
}
