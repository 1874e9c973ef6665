/*
 * Declares friend-sync navigation from a controller and a required view context, returning a
 * LinkActionHandlingResult.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	public interface ISyncFbFriendsNavigationHandler
	{
		LinkActionHandlingResult Navigate(ControllerBase controller, IViewContext viewContext);
	}
}
