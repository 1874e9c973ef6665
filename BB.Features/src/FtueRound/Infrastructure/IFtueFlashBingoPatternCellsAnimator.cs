/*
 * Flashes a card's bingo pattern cells on a round view. IsFlashing tells whether flashing is
 * running, and StopFlashing ends it.
 */
using System.Threading.Tasks;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.Infrastructure {
    internal interface IFtueFlashBingoPatternCellsAnimator {
        bool IsFlashing { get; }
        Task StartFlashingAsync(IFtueRoundView view, FtueCard card);
        void StopFlashing();
    }
}
