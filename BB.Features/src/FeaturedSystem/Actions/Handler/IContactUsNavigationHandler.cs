/*
 * Declares a contact-us navigation that takes a view context and a stop token and returns a
 * LinkActionHandlingResult.
 */
using System.Threading;
using BB.Controllers;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	public interface IContactUsNavigationHandler
	{
		LinkActionHandlingResult Navigate(IViewContext viewContext, CancellationToken stopToken);
	}
}
