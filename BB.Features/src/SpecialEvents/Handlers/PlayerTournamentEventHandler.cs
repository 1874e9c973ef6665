/*
 * Handles player-tournament event models by opening the tournament command with a deep-link
 * source. Which id it sends depends on a settings flag.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.PlayerTournament.Analytics;
using BB.Features.PlayerTournament.Commands;
using BB.Features.PlayerTournament.Settings;
using BB.Features.SpecialEvents.Infrastructure;

namespace BB.Features.SpecialEvents.Handlers
{
    internal class PlayerTournamentEventHandler : ISpecialEventHandler
    {
        private readonly IPlayerTournamentSettings _playerTournamentSettings;
        private readonly IOpenTournamentCommand _openTournamentCommand;

        public PlayerTournamentEventHandler(
            IPlayerTournamentSettings playerTournamentSettings,
            IOpenTournamentCommand openTournamentCommand)
        {
            _playerTournamentSettings = playerTournamentSettings;
            _openTournamentCommand = openTournamentCommand;
        }

        public bool CanOpen(SpecialEventModelBase eventModel)
        {
            // Matches only PlayerTournamentEventModel, so the cast below holds whenever CanOpen
            // returned true.
            return eventModel is PlayerTournamentEventModel;
        }

        public Task OpenAsync(ControllerBase controller, IViewContext viewContext, SpecialEventModelBase eventModel, CancellationToken token)
        {
            var model = (PlayerTournamentEventModel)eventModel;
            // With contests enabled, the tournament is addressed by the server's string id.
            // Otherwise the numeric id is turned into text; for example, id 42 becomes "42".
            var tournamentId = _playerTournamentSettings.IsContestsEnabled ? model.StringId : model.Id.ToString();

            // The second argument is left null; the view context is passed through unchanged.
            return _openTournamentCommand.ExecuteAsync(controller, tournamentId, null, OpenPlayerTournamentSource.DeepLink, viewContext);
        }
    }
}
