/*
 * Opens the friends center controller for the tutorial inside a child IoC scope named "Friends
 * Center Tutorial" with MapFriendsTutorialModule loaded, so the controller resolves tutorial
 * registrations from that scope.
 */
namespace BB.App.Tutorial.Common.Friends.Bsn
{
    using BB.App.Panels.Side.Friends.FriendsCenter;
    using BB.App.Tutorial.Common.Friends.Composition;
    using BB.Commands;
    using BB.Controllers;
    using BB.Features.InviteFriends;
    using Ioc;
    using System.Threading.Tasks;

    internal class OpenTutorialFriendsCenterCommand : IOpenTutorialFriendsCenterCommand
    {
        private readonly IContainer _container;
        private readonly ICreateControllerCommand _createControllerCommand;

        public OpenTutorialFriendsCenterCommand(IContainer container, ICreateControllerCommand controllerCommand)
        {
            _container = container;
            _createControllerCommand = controllerCommand;
        }

        public async Task ExecuteAsync(ControllerBase controller, IViewContext viewContext)
        {
            // The scope is disposed once the awaited creation call returns or throws, so
            // everything resolved from it during creation is tied to that call.
            using (var container = _container.OpenScope("Friends Center Tutorial", c =>
            {
                new MapFriendsTutorialModule().Load(c);
            }))
            {
                // The controller opens on the MyFriends tab and gets the parent controller's stop
                // token.
                var parameters = new FriendsCenterController.Parameters(false, InvitePopupTab.MyFriends);
                await _createControllerCommand.CreateAndAddControllerAsync<FriendsCenterController, FriendsCenterController.Parameters, Monosyne.Unit>(
                    controller, parameters, null, null, viewContext, null, container, controller.StopToken);
            }
        }
    }
}
