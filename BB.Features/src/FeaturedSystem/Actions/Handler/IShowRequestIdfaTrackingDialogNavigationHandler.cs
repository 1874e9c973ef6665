/*
 * Declares a tracking-dialog navigation that takes only a cancellation token and returns a result.
 */
using System.Threading;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	public interface IShowRequestIdfaTrackingDialogNavigationHandler
	{
		LinkActionHandlingResult Navigate(CancellationToken token);
	}
}
