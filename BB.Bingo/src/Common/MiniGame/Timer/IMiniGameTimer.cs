/*
 * Timer that waits for a duration in milliseconds, paced by a frame pulse and cancellable.
 */
using System.Threading;
using System.Threading.Tasks;
using Monosyne;

namespace BB.Bingo.Common.MiniGame.Timer
{
	public interface IMiniGameTimer
	{
		Task WaitAsync(int timeMs, IFramePulse framePulse, CancellationToken token);
	}
}
