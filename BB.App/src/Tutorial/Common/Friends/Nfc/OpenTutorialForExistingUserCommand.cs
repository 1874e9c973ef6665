/*
 * Adds the friends center controller under the given parent with the container argument left null,
 * so no tutorial module scope is opened here, unlike the new-friends-center tutorial command.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Bsn.Nfc.Controllers;
using BB.Features.Bsn.Nfc.Tutorial;
using Core.Utils;
using Ioc;
using Monosyne;

namespace BB.App.Tutorial.Common.Friends.Nfc
{
    public class OpenTutorialForExistingUserCommand : IOpenTutorialForExistingUserCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public OpenTutorialForExistingUserCommand(IContainer container, ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public async Task ExecuteAsync(ControllerBase controller, IViewContext viewContext)
        {
            await _createControllerCommand.CreateAndAddControllerAsync<NewFriendsCenterController, Unit>(controller, null, null, viewContext, null, null, controller.StopToken);
        }
    }
}
