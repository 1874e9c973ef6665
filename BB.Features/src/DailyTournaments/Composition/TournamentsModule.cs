/*
 * Registers the daily tournament feature in the container: API, settings, model factory, service,
 * state provider, counter, popup factory, commands, controllers and content views. Settings, the
 * service and the counter are bound to the lifetime scope tagged "Authenticated"; the rest use the
 * builder's default lifetime.
 */
using BB.Features.Composition.Infra;
using BB.Features.DailyTournaments.Api;
using BB.Features.DailyTournaments.Models;
using BB.Features.DailyTournaments.Views;
using BB.Features.User.Avatar.Views;
using BB.Environment;
using Ioc;

namespace BB.Features.DailyTournaments.Composition
{
    internal class TournamentsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<ITournamentsApi, TournamentsApi>();
            // One instance per "Authenticated" scope, so everything resolved within that scope
            // shares these settings.
            builder.Register<ITournamentSettings, TournamentSettings>()
				.InstancePerMatchingLifetimeScope("Authenticated");
			builder.Register<TournamentModelFactory>();
            // The service is also tied to the Game thread environment through
            // WithThreadEnvironment.
            builder.Register<ITournamentService, TournamentService>()
				.InstancePerMatchingLifetimeScope("Authenticated")
				.WithThreadEnvironment(Threads.Game);
			builder.Register<ITournamentStateProvider, TournamentStateProvider>();
			builder.Register<ITournamentCounter, TournamentCounter>()
				.InstancePerMatchingLifetimeScope("Authenticated");
			builder.Register<ITournamentPopupFactory, TournamentPopupFactory>();

			builder.Register<IPlayEliteCommand, PlayEliteCommand>();
			builder.Register<IOpenTournamentResultCommand, OpenTournamentResultCommand>();
			builder.Register<IOpenTournamentCommand, OpenTournamentCommand>();
			
			// Controllers go through RegisterController and views through RegisterContentView
			// rather than plain Register.
			builder.RegisterController<TournamentEntryController>();
			builder.RegisterController<TournamentServiceController>();
			builder.RegisterController<TournamentRedeemController>();
			builder.RegisterController<TournamentPastResultController>();
			builder.RegisterController<TournamentResultController>();

			builder.RegisterContentView<ITournamentEntryPopup, TournamentEntryPopup>();
			builder.RegisterContentView<ITournamentRulesPopup, TournamentRulesPopup>();
			builder.RegisterContentView<ITournamentWinnerControl, TournamentWinnerControl>();
			builder.RegisterContentView<ITournamentTimerControl, TournamentTimerControl>();
			builder.RegisterContentView<ITournamentScoreControl, TournamentScoreControl>();
			builder.RegisterContentView<ITournamentBuyButton, TournamentBuyButton>();
			builder.RegisterContentView<ITournamentErrorPopup, TournamentErrorPopup>();
			builder.RegisterContentView<ITournamentRedeemPopup, TournamentRedeemPopup>();
			builder.RegisterContentView<ITournamentPastResultPopup, TournamentPastResultPopup>();
			// Registered under its concrete type alone, so it resolves as TournamentRankedUserView
			// itself.
			builder.RegisterContentView<TournamentRankedUserView>();
			builder.RegisterContentView<ITournamentResultPopup, TournamentResultPopup>();
		}
    }
}
