/*
 * Opens the friends panel under a parent controller on a chosen InvitePopupTab, with triggering
 * params, a source string and an optional view context.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Triggering;

namespace BB.Features.InviteFriends
{
    public interface IOpenFriendsPanelCommand
    {
        Task OpenFriendsPanelAsync(ControllerBase parent, TriggeringParams triggeringParams, InvitePopupTab invitePopupTab, string source, IViewContext viewContext = null);
    }
}
