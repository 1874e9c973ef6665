using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.MetaChallenge.BffWidget;
using BB.Bingo.RoomModules.MetaChallenge.BffWidget.Views;
using BB.Bingo.RoomModules.MetaChallenge.Common;
using BB.Bingo.RoomModules.MetaChallenge.PreRoundTopWidget;
using BB.Bingo.RoomModules.MetaChallenge.PreRoundTopWidget.Views;
using BB.Bingo.RoomModules.MetaChallenge.RoundSummary;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.MetaChallenge
{
    /// <summary>
    /// Registers the room's meta challenge as the modules beside it register theirs: its info
    /// provider and data converter at once, its controllers, path resolver, views factory, summary
    /// state and views when the module is bootstrapped.
    /// </summary>
    internal class MetaChallengeModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IMetaChallengeModuleInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            builder.Register<IMetaChallengeModuleDataConverter, MetaChallengeModuleDataConverter>();

            // One info provider per "Bingo" scope, the collector and the info source alike.
            builder.Register<MetaChallengeModuleInfoProvider>()
                .As<IMetaChallengeModuleInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory,
                ModuleControllerFactory<MetaChallengeModuleController, IMetaChallengeModuleInfoProvider>>();

            builder.RegisterController<MetaChallengeModuleController>()
                .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            // One resolver serves the challenge's own paths and the cell mods' idle, pick, sound
            // and summary lookups.
            builder.Register<MetaChallengePathResolver>()
                .As<IMetaChallengePathResolver>()
                .As<IModIdlePathResolver>()
                .As<IModPickPathResolver>()
                .As<IModSoundPathResolver>()
                .As<IModSummaryPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");

            builder.Register<IMetaChallengeViewsFactory, MetaChallengeViewsFactory>();

            builder.RegisterController<MetaChallengePreRoundBffWidgetController>();
            builder.RegisterController<MetaChallengePreRoundTopWidgetController>();

            builder.Register<MetaChallengeState>();
            builder.Register<IRoundSummaryStatesSetFactory, MetaChallengeStateFactory>();

            // The container does not dispose the views; the controller or state that makes one does.
            builder.Register<IMetaChallengePreRoundWidgetView, MetaChallengePreRoundWidgetView>().ExternallyOwned();
            builder.Register<IMetaChallengePreRoundTopWidgetView, MetaChallengePreRoundTopWidgetView>().ExternallyOwned();
            builder.Register<IMetaChallengeSummaryAnimView, MetaChallengeSummaryAnimView>().ExternallyOwned();
        }
    }
}
