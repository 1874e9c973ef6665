/*
 * Waits for a span on the content's frame pulse and, if the wait is cancelled, returns how much
 * game time had passed.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using BB.Assets;
using BB.MonosyneExt.Utils;

namespace BB.Features.Utils
{
	public static class GameTimerHelper
	{
		public static async Task<TimeSpan> WaitWithProgressAsync(TimeSpan timeSpan, IContentView content,
			CancellationToken cancellationToken)
		{
			var game = content.Content.Game;

			var timeBefore = game.TotalTime;

			try
			{
				await Monosyne.GameTimer.Wait(timeSpan, content.Content.GetFramePulse(), cancellationToken);
			}
			catch(OperationCanceledException)
			{
				// Game time passed before cancellation; for example, a wait cancelled 2 s into 5 s
				// returns about 2 s.
				return game.TotalTime - timeBefore;
			}

			// Zero means the wait completed; a cancellation with no elapsed game time also yields
			// zero.
			return TimeSpan.Zero;
		}
		
	}
}
