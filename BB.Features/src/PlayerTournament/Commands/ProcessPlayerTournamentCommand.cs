/*
 * Opens, one at a time, each tournament whose opening was requested and recorded in the
 * repository. Each one goes through the open-tournament command with the AuthIndex source. Each id
 * is then removed from the repository, and the loop stops early once the controller is stopped.
 */
using BB.Controllers;
using BB.Features.PlayerTournament.Analytics;
using BB.Features.PlayerTournament.Common;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.PlayerTournament.Commands
{
    class ProcessPlayerTournamentCommand : IProcessPlayerTournamentCommand
    {
        private readonly ITournamentOpenRequestedRepository _tournamentOpenRequestedRepository;
        private readonly IOpenTournamentCommand _openTournamentCommand;

        public ProcessPlayerTournamentCommand(ITournamentOpenRequestedRepository tournamentOpenRequestedRepository, IOpenTournamentCommand openTournamentCommand)
        {
            _tournamentOpenRequestedRepository = tournamentOpenRequestedRepository;
            _openTournamentCommand = openTournamentCommand;
        }

        public async Task ExecuteAsync(ControllerBase controller, IViewContext viewContext = null)
        {
            // The ids are copied into a new list because Remove changes the repository while the
            // loop runs.
            var tournamentList = new List<string>(_tournamentOpenRequestedRepository.List());
            foreach (var tournamentId in tournamentList)
            {
                // This awaits each open before starting the next, so tournament popups appear one
                // after another rather than all at once. No city id is sent for these opens.
                await _openTournamentCommand.ExecuteAsync(
                    controller,
                    tournamentId,
                    null,
                    OpenPlayerTournamentSource.AuthIndex,
                    viewContext: viewContext);

                // The id is removed whatever the open's outcome was, including when the refresh
                // was cancelled, so it is not tried again.
                _tournamentOpenRequestedRepository.Remove(tournamentId);
                
                // stops this sequence if controller was stopped
                if (controller.StopToken.IsCancellationRequested)
                    break;
            }
        }
    }
}
