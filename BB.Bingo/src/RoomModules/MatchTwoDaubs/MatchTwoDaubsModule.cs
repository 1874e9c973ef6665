/*
 * Registers the match-two-daubs module with the container in two stages. Load adds only the shared
 * info provider and a bootstrapper bound to it. The controller, path resolver, announcer view,
 * round-summary states and daub strategy are registered in LoadAtBootstrap, which is handed to the
 * bootstrapper as a ModuleSource.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.MatchTwoDaubs.Common;
using BB.Bingo.RoomModules.MatchTwoDaubs.Round;
using BB.Bingo.RoomModules.MatchTwoDaubs.RoundSummary;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.MatchTwoDaubs
{
    internal class MatchTwoDaubsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // LoadAtBootstrap is wrapped in a ModuleSource and passed as the bootstrapper's
            // ICompositionModule parameter, so the remaining registrations go through the
            // bootstrapper.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IMatchTwoDaubsInfoProvider>>()
                .WithParameter(new TypedParameter(
                    typeof(ICompositionModule),
                    new ModuleSource(LoadAtBootstrap)));

            // One provider per "Bingo" scope is exposed under three interfaces. Collector,
            // strategy and controller resolved in that scope therefore share one InfoModel and one
            // pair of counters.
            builder.Register<MatchTwoDaubsInfoProvider>()
                .As<IMatchTwoDaubsInfoProvider>()
                .As<IModuleCollector>()
                .As<IModuleInfoProvider>()
                .InstancePerMatchingLifetimeScope("Bingo");
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<MatchTwoDaubsModuleController, IMatchTwoDaubsInfoProvider>>();
            builder.RegisterController<MatchTwoDaubsModuleController>();

            // A single resolver per "Bingo" scope also serves idle, pick, summary and sound asset
            // paths.
            builder.Register<IMatchTwoDaubsPathResolver, MatchTwoDaubsPathResolver>()
                .As<IModIdlePathResolver>()
                .As<IModPickPathResolver>()
                .As<IModSummaryPathResolver>()
                .As<IModSoundPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");

            // ExternallyOwned means the container does not dispose the view.
            builder.Register<IMatchAnnouncerView, MatchAnnouncerView>()
                .ExternallyOwned();

            builder.Register<IRoundSummaryStatesSetFactory, MatchTwoDaubsStateFactory>();
            builder.Register<MatchTwoDaubsState>();

            builder.Register<IDaubStrategy, MatchTwoDaubsDaubStrategy>();
        }
    }
}
