/*
 * Opens the tournament result screen by creating a TournamentResultController under the given
 * controller with an invisible overlay. It returns that controller's result task directly, without
 * awaiting or mapping it.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using Core;

namespace BB.Features.DailyTournaments
{
    class OpenTournamentResultCommand : IOpenTournamentResultCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        
        public OpenTournamentResultCommand(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }
        
        public Task<OperationResult<TournamentControllerResult>> ExecuteAsync(ControllerBase controller, IViewContext viewContext)
        {
            return _createControllerCommand.CreateAndAddControllerAsync<TournamentResultController, TournamentControllerResult>(
                controller, null, null, viewContext, overlaySettings: OverlaySettings.InvisibleOverlay); 
        }
    }
}
