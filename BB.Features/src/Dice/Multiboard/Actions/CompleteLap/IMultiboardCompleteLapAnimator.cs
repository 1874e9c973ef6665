/*
 * Declares the lap completion animation on the multiboard view. It uses a dice animation view and
 * the current lap index measured against the total laps.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Multiboard.Views;

namespace BB.Features.Dice.Multiboard.Actions.CompleteLap
{
    internal interface IMultiboardCompleteLapAnimator
    {
        Task AnimateAsync(IMultiboardMinigameView minigameView, IDiceAnimView animView,
            int currentLapIndex, int totalLaps, CancellationToken token);
    }
}
