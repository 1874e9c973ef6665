/*
 * Declares a daily-bonus navigation from a controller and a GameLinkAction, with no view context
 * parameter.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	public interface IDailyBonusNavigationHandler
	{
		LinkActionHandlingResult Navigate(ControllerBase controller, GameLinkAction action);
	}
}
