/*
 * Declares opening a popup chosen by name; the view context and a nullable feature id are optional
 * and both default to null.
 */
using BB.Controllers;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	public interface IOpenPopupHandler
	{
		LinkActionHandlingResult OpenPopup(ControllerBase controller, string popupName, IViewContext viewContext = null, ulong? featureId = null);
	}
}
