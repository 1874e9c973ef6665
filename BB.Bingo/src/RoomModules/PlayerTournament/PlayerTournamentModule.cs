/*
 * Registers the player tournament feature with the container in two stages. Load registers a
 * bootstrapper, the tournament info provider and a data converter. It passes LoadAtBootstrap,
 * wrapped in a ModuleSource, to that bootstrapper as its ICompositionModule parameter.
 * LoadAtBootstrap registers the controllers, views, path resolver, round-summary states and
 * contest communication service. Registrations marked InstancePerMatchingLifetimeScope("Bingo")
 * share one instance inside each matching "Bingo" scope.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.PlayerTournament.BffWidget;
using BB.Bingo.RoomModules.PlayerTournament.BffWidget.Views;
using BB.Bingo.RoomModules.PlayerTournament.Common;
using BB.Bingo.RoomModules.PlayerTournament.Common.Services;
using BB.Bingo.RoomModules.PlayerTournament.FeatureBadge;
using BB.Bingo.RoomModules.PlayerTournament.FeatureBadge.Views;
using BB.Bingo.RoomModules.PlayerTournament.Round;
using BB.Bingo.RoomModules.PlayerTournament.Round.Views;
using BB.Bingo.RoomModules.PlayerTournament.RoundSummary;
using BB.Bingo.RoomModules.PlayerTournament.RoundSummary.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.PlayerTournament
{
    internal class PlayerTournamentModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The bootstrapper receives LoadAtBootstrap through the typed ICompositionModule
            // parameter, so the registrations in that method are not made by this Load call.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IPlayerTournamentInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule),
                    new ModuleSource(LoadAtBootstrap)));

            // A single PlayerTournamentInfoProvider per "Bingo" scope backs all three interfaces,
            // so the collector, tournament provider and module info provider views see the same
            // state.
            builder.Register<PlayerTournamentInfoProvider>()
                .As<IModuleCollector>()
                .As<IPlayerTournamentInfoProvider>()
                .As<IModuleInfoProvider>()
                .InstancePerMatchingLifetimeScope("Bingo");

            builder.Register<IPlayerTournamentModuleDataConverter, PlayerTournamentModuleDataConverter>();
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<PlayerTournamentModuleController, IPlayerTournamentInfoProvider>>();
            // Both controllers take the layout view resolved under the name "BingoRoomLayout"
            // rather than any unnamed IBingoRoomLayoutView registration.
            builder.RegisterController<PlayerTournamentModuleController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.RegisterController<PlayerTournamentCardController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            builder.RegisterController<PlayerTournamentPreRoundBffWidgetController>();
            // ExternallyOwned leaves disposal of these views to their users instead of the
            // container.
            builder.Register<IPlayerTournamentPreRoundBffWidgetView, PlayerTournamentPreRoundBffWidgetView>()
                .ExternallyOwned();

            builder.RegisterController<PlayerTournamentPreRoundFeatureBadgeController>();
            builder.Register<IPlayerTournamentPreRoundFeatureBadgeView, PlayerTournamentPreRoundFeatureBadgeView>()
                .ExternallyOwned();

            // One resolver instance per "Bingo" scope answers bingo button, idle, pick, sound and
            // tournament path lookups.
            builder.Register<PlayerTournamentPathResolver>()
                .As<IBingoButtonPathResolver>()
                .As<IModIdlePathResolver>()
                .As<IModPickPathResolver>()
                .As<IModSoundPathResolver>()
                .As<IPlayerTournamentPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");
            
            builder.Register<PlayerTournamentState>();

            // Supplies the tournament's set of round-summary states through the shared
            // IRoundSummaryStatesSetFactory contract.
            builder.Register<IRoundSummaryStatesSetFactory, PlayerTournamentStatesFactory>();
            builder.Register<IPlayerTournamentViewsFactory, PlayerTournamentViewsFactory>();
            
            builder.Register<PlayerTournamentBingoInflowState>();
            builder.Register<ITournamentCardIconView, TournamentCardIconView>();
            builder.Register<IPlayerTournamentBingoInflowAnimationFactory, PlayerTournamentBingoInflowAnimationFactory>();
            builder.RegisterContentView<ITournamentRewardItemView, TournamentRewardItemView>();
            builder.RegisterContentView<IPlayerTournamentBingoInflowSummaryAnimView, PlayerTournamentBingoInflowSummaryAnimView>();
            builder.RegisterContentView<IPlayerTournamentSummaryAnimView, PlayerTournamentSummaryAnimView>();
            builder.Register<IPlayerTournamentItemIconComponent, PlayerTournamentItemIconComponent>();
            
            // Scoped like the info provider, so every consumer within a "Bingo" scope talks
            // through the same service instance.
            builder.Register<IContestCommunicationService, ContestCommunicationService>()
                .InstancePerMatchingLifetimeScope("Bingo");
        }
    }
}
