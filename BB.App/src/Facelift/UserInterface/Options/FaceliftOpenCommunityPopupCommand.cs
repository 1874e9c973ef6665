/*
 * Starts a community popup controller as a child of the given controller, in the given view
 * context, through the create-controller command; the returned task is that command's, and the
 * remaining arguments are passed as null.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.UserInterface.Options
{
    internal class FaceliftOpenCommunityPopupCommand : IFaceliftOpenCommunityPopupCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public FaceliftOpenCommunityPopupCommand(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public Task ExecuteAsync(ControllerBase controller, IViewContext viewContext)
        {
            return _createControllerCommand.CreateAndAddControllerAsync<FaceliftCommunityPopupController, Unit>(
                controller, null, null, viewContext, null);
        }
    }
}
