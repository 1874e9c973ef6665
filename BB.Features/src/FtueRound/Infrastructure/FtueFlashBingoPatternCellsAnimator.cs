/*
 * Flashes a card's bingo-pattern cells on the round view in a loop until told to stop.
 * StartFlashingAsync raises IsFlashing and awaits the view's flash call again and again, using the
 * round model's flash delay and the same cancellation token each time. StopFlashing clears the
 * flag and cancels that token, which ends the loop. The token source is created once per instance
 * and stays cancelled afterwards, so a later StartFlashingAsync call skips its loop at once while
 * still setting IsFlashing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.Infrastructure
{
    internal class FtueFlashBingoPatternCellsAnimator : IFtueFlashBingoPatternCellsAnimator, IDisposable
    {
        private readonly FtueRoundModel _roundModel;

        private readonly CancellationTokenSource _cancellationTokenSource;

        public FtueFlashBingoPatternCellsAnimator(IFtueRoundInfoProvider infoProvider)
        {
            _roundModel = infoProvider.RoundModel;
            _cancellationTokenSource = new CancellationTokenSource();
        }

        public bool IsFlashing { get; private set; }

        public async Task StartFlashingAsync(IFtueRoundView view, FtueCard card)
        {
            IsFlashing = true;
            // Worked out once before the loop, so every flash cycle uses the same central-cell
            // answer for the card's current pattern cells.
            var withCentralCell = card.BingoPattern.IsCentralCellInPattern(card.CellsInPatterns);
            // Cancellation is only checked between cycles, so the loop ends only once the running
            // FlashPatternAsync call returns.
            while (!_cancellationTokenSource.Token.IsCancellationRequested)
            {
                await view.FlashPatternAsync(card.CellsInPatterns, _roundModel.FlashPatternDelayMs, withCentralCell,
                    _cancellationTokenSource.Token);
            }
        }

        public void StopFlashing()
        {
            IsFlashing = false;
            _cancellationTokenSource.Cancel();
        }

        public void Dispose()
        {
            _cancellationTokenSource.Dispose();
        }
    }
}
