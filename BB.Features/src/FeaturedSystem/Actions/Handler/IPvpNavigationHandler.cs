/*
 * Declares pvp navigation that takes a cancellation token alongside a required view context and
 * still returns its LinkActionHandlingResult synchronously.
 */
using System.Threading;
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	public interface IPvpNavigationHandler
	{
		LinkActionHandlingResult Navigate(ControllerBase controller, GameLinkAction action, IViewContext viewContext,
			CancellationToken token);
	}
}
