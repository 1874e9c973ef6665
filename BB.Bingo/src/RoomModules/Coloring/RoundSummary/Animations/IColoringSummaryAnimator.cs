/*
 * Declares one awaitable round-summary animation. It works from the summary view, the round model,
 * the config and a frame pulse, and it can be stopped through a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Coloring.Common.Models;
using BB.Bingo.RoomModules.Coloring.RoundSummary.Views;
using Monosyne;

namespace BB.Bingo.RoomModules.Coloring.RoundSummary.Animations
{
	internal interface IColoringSummaryAnimator
	{
		Task AnimateRoundSummaryAsync(
			IColoringSummaryView view,
			ColoringRoundModel roundModel,
			ColoringConfig config,
			IFramePulse framePulse,
			CancellationToken token);
	}
}
