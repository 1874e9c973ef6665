/*
 * Declares a synchronous album-page navigation that returns a LinkActionHandlingResult; the view
 * context may be omitted and defaults to null.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	public interface IAlbumNavigationHandler
	{
		LinkActionHandlingResult NavigateToAlbumPage(ControllerBase controller, GameLinkAction action, IViewContext viewContext = null);
	}
}
