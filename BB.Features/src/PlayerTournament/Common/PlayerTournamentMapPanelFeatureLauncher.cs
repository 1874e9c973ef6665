/*
 * Opens the player tournament screen from the map panel's featured dock. CheckConditions accepts
 * only an OpenPlayerTournamentEvent, and LaunchAsync then passes that event's id to the
 * open-tournament command, with the featured dock as the source.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Events;
using BB.Features.Infra;
using BB.Features.PlayerTournament.Analytics;
using BB.Features.PlayerTournament.Commands;
using BB.Features.PlayerTournament.Settings;

namespace BB.Features.PlayerTournament.Common
{
    internal class PlayerTournamentMapPanelFeatureLauncher : IMapPanelFeatureLauncher
    {
        private readonly IOpenTournamentCommand _openTournamentCommand;
        private readonly IPlayerTournamentSettings _playerTournamentSettings;

        public PlayerTournamentMapPanelFeatureLauncher(IOpenTournamentCommand openTournamentCommand, IPlayerTournamentSettings playerTournamentSettings)
        {
            _openTournamentCommand = openTournamentCommand;
            _playerTournamentSettings = playerTournamentSettings;
        }

        /// <summary>
        /// Only OpenPlayerTournamentEvent is accepted, and the options are always the defaults.
        /// </summary>
        public bool CheckConditions(IEvent e, out MapPanelFeatureLaunchOptions options)
        { 
            options = MapPanelFeatureLaunchOptions.Default;
            return e is OpenPlayerTournamentEvent;
        }

        public Task LaunchAsync(IEvent e, MapPanelFeatureLaunchContext context)
        {
            // The cast assumes CheckConditions already matched this event; any other event type
            // throws InvalidCastException here.
            var openPlayerTournamentEvent = (OpenPlayerTournamentEvent)e;
            // In contest mode the run is named by its string ContestRunId; otherwise the numeric
            // TournamentId is turned into a string, so 42 becomes "42".
            var tournamentIdValue = _playerTournamentSettings.IsContestsEnabled ? openPlayerTournamentEvent.ContestRunId : openPlayerTournamentEvent.TournamentId.ToString();
            return _openTournamentCommand.ExecuteAsync(context.Parent, tournamentIdValue, null, OpenPlayerTournamentSource.FeaturedDock, context.ViewContext);
        }
    }
}
