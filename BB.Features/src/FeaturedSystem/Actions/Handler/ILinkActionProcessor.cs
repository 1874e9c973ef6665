/*
 * Declares the general entry point for a GameLinkAction: a controller, the action and an optional
 * view context go in, and a LinkActionHandlingResult comes out.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	public interface ILinkActionProcessor
	{
		LinkActionHandlingResult HandleAction(ControllerBase controller, GameLinkAction action, IViewContext viewContext = null);
	}
}
