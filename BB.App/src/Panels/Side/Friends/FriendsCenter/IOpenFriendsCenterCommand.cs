/*
 * Opens the friends center for a controller, optionally starting on the requests panel; the gift
 * center button is passed as a task that may still be pending.
 */
using System.Threading.Tasks;
using BB.Controllers;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Panels.Side.Friends.FriendsCenter
{
    public interface IOpenFriendsCenterCommand
    {
        Task ExecuteAsync(
            ControllerBase controller,
            bool openRequestsPanelAtStart,
            IViewContext viewContext,
            Task<AbstractButtonNode> getGiftCenterButtonTask);
    }
}
