/*
 * Declares player-tournament navigation from a controller and a GameLinkAction that returns a
 * LinkActionHandlingResult; the view context defaults to null.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	public interface IPlayerTournamentNavigationHandler
	{
		LinkActionHandlingResult Navigate(ControllerBase controller, GameLinkAction action, IViewContext viewContext = null);
	}
}
