/*
 * Opens the tournament paytable popup by asking the injected controller-creation command to create
 * and add a PaytableController for the given controller, passing the optional view context
 * through.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.PlayerTournament.Popups.Paytable.Controllers;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.PlayerTournament.Popups.Paytable
{
    internal class OpenPlayerTournamentPaytableCommand : IOpenPlayerTournamentPaytableCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public OpenPlayerTournamentPaytableCommand(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public Task ExecuteAsync(ControllerBase controller, IViewContext viewContext = null)
        {
            // The injected command's task is returned unchanged, so awaiting this method awaits
            // that call.
            return _createControllerCommand.CreateAndAddControllerAsync<PaytableController, Unit>(controller, null, null, viewContext);
        }
    }
}
