/*
 * Declares edit-profile navigation from a controller; the view context is optional and defaults to
 * null.
 */
using BB.Controllers;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	public interface IEditProfileNavigationHandler
	{
		LinkActionHandlingResult Navigate(ControllerBase controller, IViewContext viewContext = null);
	}
}
