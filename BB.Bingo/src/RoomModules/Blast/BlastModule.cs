/*
 * Registers the Blast room module with the container in two stages. Load registers the module
 * bootstrapper, the Blast info provider and the data converter right away. It also passes
 * LoadAtBootstrap to the bootstrapper as a typed ICompositionModule parameter, wrapped in a
 * ModuleSource. The controller, path resolver, round summary, buy card indicator and start mini
 * game badge registrations are therefore handed to the bootstrapper rather than made directly
 * here. Registrations tied to the "Bingo" lifetime scope are shared within that scope.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.RoomModules.Blast.BuyCardIndicator;
using BB.Bingo.RoomModules.Blast.Common;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Blast.RoundSummary;
using BB.Bingo.RoomModules.Blast.RoundSummary.Animations;
using BB.Bingo.RoomModules.Blast.RoundSummary.Views;
using BB.Bingo.RoomModules.Blast.StartMiniGameBadge;
using BB.Bingo.RoomModules.Blast.StartMiniGameBadge.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.Blast
{
    internal class BlastModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IBlastInfoProvider>>()
                .WithParameter(new TypedParameter(
                    typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            // One provider instance per matching "Bingo" scope serves both as the collector and as
            // IBlastInfoProvider, so both roles see the same state.
            builder.Register<BlastInfoProvider>()
                .As<IModuleCollector>()
                .As<IBlastInfoProvider>()
                .InstancePerMatchingLifetimeScope("Bingo");
            
            builder.Register<IBlastDataConverter, BlastDataConverter>();
        }
        
        private static void LoadAtBootstrap(Ioc.ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<BlastModuleController, IBlastInfoProvider>>();
            // The layout view constructor parameter is resolved by the name "BingoRoomLayout"
            // instead of by its type alone.
            builder.RegisterController<BlastModuleController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            
            // A single resolver instance per "Bingo" scope answers all five path resolver
            // interfaces.
            builder.Register<BlastPathResolver>()
                .As<IModIdlePathResolver>()
                .As<IModPickPathResolver>()
                .As<IModSoundPathResolver>()
                .As<IModSummaryPathResolver>()
                .As<IBlastPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");
            
            builder.Register<IRoundSummaryStatesSetFactory, BlastStatesFactory>();
            builder.Register<BlastState>();
            // These views are marked externally owned, so the container leaves their disposal to
            // whoever holds them.
            builder.Register<IBlastSummaryAnimView, BlastSummaryAnimView>()
                .ExternallyOwned();
            builder.Register<IBlastSummaryItemView, BlastSummaryItemView>()
                .ExternallyOwned();
            builder.Register<IBlastSummaryAnimator, BlastSummaryAnimator>();
            builder.RegisterController<BlastBuyCardIndicatorController>();
            builder.Register<IBlastViewsFactory, BlastViewsFactory>();
            builder.Register<IBlastStartMiniGameButtonView, BlastStartMiniGameButtonView>()
                .ExternallyOwned();
            builder.Register<IBlastStartMiniGameContainerView, BlastStartMiniGameContainerView>()
                .ExternallyOwned();
            builder.RegisterController<BlastStartMiniGameBadgeController>();
        }
    }
}
