/*
 * Runs a Monosyne action on a given frame pulse and awaits it under a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Actions;

namespace BB.MonosyneExt.Utils
{
	public interface IActionRunner
	{
		Task RunAsync(AbstractAction action, IFramePulse framePulse, CancellationToken token);
	}
}
