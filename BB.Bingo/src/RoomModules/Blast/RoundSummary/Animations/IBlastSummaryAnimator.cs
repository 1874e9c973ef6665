/*
 * Animates the Blast summary progress bar on the given view from the round and config models,
 * using the supplied frame pulse, and can be cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Blast.Common.Models;
using BB.Bingo.RoomModules.Blast.RoundSummary.Views;
using Monosyne;

namespace BB.Bingo.RoomModules.Blast.RoundSummary.Animations
{
    interface IBlastSummaryAnimator
    {
        Task AnimateProgressBarAsync(IBlastSummaryAnimView summaryView, BlastRoundModel roundModel,
            BlastConfigModel configModel, IFramePulse framePulse, CancellationToken cancellationToken);
    }
}
