/*
 * Opens the friends center controller with tutorial bindings. It opens a child container scope
 * named for the tutorial, loads NewFriendsCenterMapTutorialModule into it, and passes that scope
 * to controller creation. The scope is disposed as soon as CreateAndAddControllerAsync completes.
 * The parent controller's stop token ties the new controller's creation to the caller.
 */
using BB.Features.Bsn.Nfc;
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
    public class OpenNewFriendsCenterNewFriendsCenterTutorialCommand: IOpenNewFriendsCenterTutorialCommand
    {
        private readonly IContainer _container;
        private readonly ICreateControllerCommand _createControllerCommand;

        public OpenNewFriendsCenterNewFriendsCenterTutorialCommand(IContainer container, ICreateControllerCommand createControllerCommand)
        {
            _container = container;
            _createControllerCommand = createControllerCommand;
        }

        public async Task ExecuteAsync(ControllerBase controller, IViewContext viewContext)
        {
            using (var container = _container.OpenScope("Friends Center Tutorial", c => new NewFriendsCenterMapTutorialModule().Load(c)))
            {
                await _createControllerCommand.CreateAndAddControllerAsync<NewFriendsCenterController, Unit>(controller, null, null, viewContext, null, container, controller.StopToken);
            }
        }
    }
}
