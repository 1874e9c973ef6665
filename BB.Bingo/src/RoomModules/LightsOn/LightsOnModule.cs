/*
 * Registers the LightsOn room module with the container in two stages. Load registers only the
 * module bootstrapper and the info provider. The bootstrapper is given LoadAtBootstrap, wrapped in
 * a ModuleSource, as a separate composition module. That second stage holds everything else: the
 * controller, the path resolver, the reward and mini-game views, the mini-game factory and the
 * round-summary state. Several registrations are tied to the "Bingo" lifetime scope, so one
 * instance is shared per matching scope.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.LightsOn.Common;
using BB.Bingo.RoomModules.LightsOn.MiniGame;
using BB.Bingo.RoomModules.LightsOn.MiniGame.Views;
using BB.Bingo.RoomModules.LightsOn.RoundSummary;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.LightsOn
{
    internal class LightsOnModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<ILightsOnInfoProvider>>()
                   .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            // One LightsOnInfoProvider instance per Bingo scope answers for all three interfaces,
            // so collectors and readers of module info share the same state.
            builder.Register<ILightsOnInfoProvider, LightsOnInfoProvider>()
                   .As<IModuleCollector>()
                   .As<IModuleInfoProvider>()
                   .InstancePerMatchingLifetimeScope("Bingo");
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            // The controller factory is keyed on the same ILightsOnInfoProvider as the
            // bootstrapper, which ties controller creation to this module's info.
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<LightsOnModuleController, ILightsOnInfoProvider>>();
            builder.RegisterController<LightsOnModuleController>();

            // A single resolver instance per Bingo scope serves as the idle, pick, summary and
            // sound path resolver for this mod.
            builder.Register<ILightsOnPathResolver, LightsOnPathResolver>()
                   .As<IModIdlePathResolver>()
                   .As<IModPickPathResolver>()
                   .As<IModSummaryPathResolver>()
                   .As<IModSoundPathResolver>()
                   .InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<ILightsOnRewardViewFactory, LightsOnRewardViewFactory>();

            // ExternallyOwned leaves disposal of the mini-game and its views to whoever resolves
            // them, not to the container.
            builder.Register<LightsOnMiniGame>()
                   .ExternallyOwned();
            builder.Register<IRoundMiniGameFactory, LightsOnMiniGameFactory>();
            builder.Register<ILightsOnMiniGameView, LightsOnMiniGameView>()
                   .ExternallyOwned();
            builder.Register<ILightsOnRewardView, LightsOnRewardView>()
                   .ExternallyOwned();
            builder.Register<ILightsOnItemAnimationView, LightsOnItemAnimationView>()
                   .ExternallyOwned();

            builder.Register<IRoundSummaryStatesSetFactory, LightsOnStateFactory>();
            // LightsOnStateFactory creates this state through the Func<LightsOnStateParameters,
            // LightsOnState> it takes, supplying per-round parameters.
            builder.Register<LightsOnState>();
        }
    }
}
