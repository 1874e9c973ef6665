/*
 * Mini-game timer that first waits silently and then plays a warning countdown view for the last
 * part of the total time.
 */
using System.Threading;
using System.Threading.Tasks;
using Core.Utils;
using Monosyne;

namespace BB.Bingo.Common.MiniGame.Timer
{
	internal class MiniGameTimerWithView : IMiniGameTimer
	{
		private readonly IWarningTimerView _warningTimerView;

		public MiniGameTimerWithView(IWarningTimerView warningTimerView)
		{
			_warningTimerView = warningTimerView;
		}

		public Task WaitAsync(int timeMs, IFramePulse framePulse, CancellationToken token)
		{
			// Example: 10000 ms total with a 3000 ms warning view waits 7000 ms, then shows the
			// warning.
			int beforeTimerViewMs = timeMs - (int) _warningTimerView.TimerDurationMs;
			return new Flow(token, "MiniGameTimerFlow")
				.WithTask(() => GameTimer.Wait(beforeTimerViewMs, framePulse, token))
				.WithTask(() => _warningTimerView.ShowTimeWarningAsync(token))
				.Run();
		}
	}
}
