/*
 * Same signature as the coming-soon command: shows a popup for one GradualUnlockFeature in a view
 * context, with token cancellation.
 */
using BB.Controllers;
using BB.Features.GradualUnlock.Model;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.GradualUnlock.ReachLevelToUnlock
{
	public interface IShowReachLevelToUnlockPopupCommand
	{
		Task ExecuteAsync(GradualUnlockFeature feature, IViewContext viewContext, CancellationToken token);
	}
}
