/*
 * Opens the community popup by asking the controller-creation command to build a
 * CommunityPopupController under the given parent controller and view context.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using Core;
using Monosyne;

namespace BB.Features.Community.Commands
{
    public class OpenCommunityPopupCommand : IOpenCommunityPopupCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public OpenCommunityPopupCommand(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }
        
        public Task<OperationResult<Unit>> ExecuteAsync(ControllerBase controller, IViewContext viewContext)
        {
            // Unit is the result type because the popup returns no value to the caller.
            return _createControllerCommand.CreateAndAddControllerAsync<CommunityPopupController, Unit>(
                controller,
                viewContext: viewContext
            );
        }
    }
}
