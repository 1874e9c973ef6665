/*
 * Declares friends-profile navigation from a controller and a GameLinkAction; here the view
 * context is required and has no default.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	public interface IFriendsProfileNavigationHandler
	{
		LinkActionHandlingResult Navigate(ControllerBase controller, GameLinkAction action, IViewContext viewContext);
	}
}
