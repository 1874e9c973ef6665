/*
 * Opens the help-friends popup by creating a ChefHelpFriendsPopupController with Unit as its
 * result type under the given parent controller and view context, and returns the create command's
 * task.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using Monosyne;

namespace BB.Features.Chef.External.Bsn.HelpFriendsPopup
{
    internal class ShowChefHelpFriendsPopupCommand : IShowChefHelpFriendsPopupCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        
        public ShowChefHelpFriendsPopupCommand(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public Task ExecuteAsync(ControllerBase controller, IViewContext viewContext)
        {
            return _createControllerCommand.CreateAndAddControllerAsync<ChefHelpFriendsPopupController, Unit>(controller, viewContext: viewContext);
        }
    }
}
