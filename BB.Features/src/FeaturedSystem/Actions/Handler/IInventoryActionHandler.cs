/*
 * Declares navigation to postcards from a controller, with an optional view context that defaults
 * to null.
 */
using BB.Controllers;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	public interface IInventoryActionHandler
	{
		LinkActionHandlingResult NavigateToPostcards(ControllerBase controller, IViewContext viewContext = null);
	}
}
