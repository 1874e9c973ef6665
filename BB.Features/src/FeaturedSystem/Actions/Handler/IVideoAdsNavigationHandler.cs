/*
 * Declares video-ads navigation from a controller and a GameLinkAction that returns a
 * LinkActionHandlingResult and takes no view context.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	public interface IVideoAdsNavigationHandler
	{
		LinkActionHandlingResult Navigate(ControllerBase controller, GameLinkAction action);
	}
}
