/*
 * Async command that shows a popup for one GradualUnlockFeature in a view context and stops on
 * token cancellation.
 */
using BB.Controllers;
using BB.Features.GradualUnlock.Model;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.GradualUnlock.ComingSoon
{
	public interface IShowComingSoonPopupCommand
	{
		Task ExecuteAsync(GradualUnlockFeature feature, IViewContext viewContext, CancellationToken token);
	}
}
