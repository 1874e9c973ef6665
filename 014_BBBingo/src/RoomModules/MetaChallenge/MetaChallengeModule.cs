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
    /// Wiring for the meta challenge in the room: controllers, path resolver, views and the summary state.
    /// </summary>
    internal class MetaChallengeModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory,
                    ModuleControllerFactory<MetaChallengeModuleController, IMetaChallengeModuleInfoProvider>>();

            builder.RegisterController<MetaChallengeModuleController>()
                .WithResolveNamedParameter<IBingoRoomLayoutView>("BingoRoomLayout");

            // One info provider per "Bingo" scope, shared by the controller factory and module
            // collection.
            builder.Register<MetaChallengeModuleInfoProvider>()
                .As<IMetaChallengeModuleInfoProvider>().As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IMetaChallengeModuleDataConverter, MetaChallengeModuleDataConverter>();

            // One resolver type serves the pick, idle, summary and sound lookups.
            builder.Register<MetaChallengePathResolver>()
                .As<IMetaChallengePathResolver>()
                .As<IModPickPathResolver>()
                .As<IModIdlePathResolver>()
                .As<IModSummaryPathResolver>()
                .As<IModSoundPathResolver>();

            builder.Register<IMetaChallengeViewsFactory, MetaChallengeViewsFactory>();

            // Adds the meta challenge state to the round summary state machine.
            builder.Register<IRoundSummaryStatesSetFactory, MetaChallengeStateFactory>();
            builder.Register<MetaChallengeState>();

            builder.RegisterController<MetaChallengePreRoundBffWidgetController>();
            builder.RegisterController<MetaChallengePreRoundTopWidgetController>();

            // These views are externally owned, so the container does not dispose them and whoever
            // creates them must.
            builder.Register<IMetaChallengeSummaryAnimView, MetaChallengeSummaryAnimView>().ExternallyOwned();
            builder.Register<IMetaChallengePreRoundWidgetView, MetaChallengePreRoundWidgetView>().ExternallyOwned();
            builder.Register<IMetaChallengePreRoundTopWidgetView, MetaChallengePreRoundTopWidgetView>().ExternallyOwned();
        }
    }
}
