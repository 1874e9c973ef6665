/*
 * Declares piggy navigation from a controller and a GameLinkAction with a required view context,
 * returning a LinkActionHandlingResult.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	public interface IPiggyNavigationHandler
	{
		LinkActionHandlingResult Navigate(ControllerBase controller, GameLinkAction action, IViewContext viewContext);
	}
}
