/*
 * Declares a notifications-settings navigation that needs only the controller and returns a
 * result.
 */
using BB.Controllers;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	public interface IFaceliftOpenNotificationsSettingsNavigationHandler
	{
		LinkActionHandlingResult Navigate(ControllerBase controller);
	}
}
