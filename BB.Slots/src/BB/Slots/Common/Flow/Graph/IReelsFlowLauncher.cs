/*
 * Runs the reels flow for one apparatus under a parent controller and takes a cancellation token.
 */
using BB.Controllers;
using BB.Slots.Common.Reels;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Graph
{
	internal interface IReelsFlowLauncher
	{
		Task RunFlowAsync(ControllerBase parent, IApparatus apparatus, CancellationToken token);
	}
}
