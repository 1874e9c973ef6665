/*
 * Declares handling of a game link action for a controller and view context. It returns a
 * LinkActionHandlingResult synchronously even though it takes a cancellation token.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;
using System.Threading;

namespace BB.Features.SaveUpGame.Common
{
    public interface ISaveUpGameNavigationHandler
    {
        LinkActionHandlingResult Navigate(ControllerBase controller, GameLinkAction action, IViewContext viewContext, CancellationToken token);
    }
}
