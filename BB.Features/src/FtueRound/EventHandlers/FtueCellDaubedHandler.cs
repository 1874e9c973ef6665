/*
 * Treats any cell event as a daub. It marks the cell daubed, charges the view's powerups and adds
 * the round's per-cell XP to the cell's card. When the card's bingo pattern is fully daubed, it
 * starts the pattern flashing and enables the bingo button, and it can schedule a bingo pointer.
 * When every cell on the card is daubed, it can schedule an automatic bingo.
 */
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueCellDaubedHandler : IFtueCellDaubedHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;
        private readonly IFtueFlashBingoPatternCellsAnimator _flashPatternCellsAnimator;

        public FtueCellDaubedHandler(
            IFtueRoundInfoProvider infoProvider,
            IFtueFlashBingoPatternCellsAnimator flashPatternCellsAnimator)
        {
            _infoProvider = infoProvider;
            _flashPatternCellsAnimator = flashPatternCellsAnimator;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            // Unlike the handlers that check the event name, this one accepts any FtueCellEvent
            // whatever its name.
            if (e is FtueCellEvent cellEvent)
            {
                FtueCell cell = cellEvent.Cell;
                cell.Daub();

                FtueRoundModel roundModel = _infoProvider.RoundModel;

                view.ChargePowerup(roundModel.Powerups);

                FtueCard card = cell.Card;
                card.AddDaubedXp(roundModel.CellXp);

                if (card.BingoPattern.IsDaubed)
                {
                    if (!_flashPatternCellsAnimator.IsFlashing)
                    {
                        // Because of the IsFlashing guard, a second flash never starts while one
                        // is running. The returned task is not awaited.
                        _flashPatternCellsAnimator.StartFlashingAsync(view, card);
                    }
                    // Checking the button first means the pointer event is posted only on the daub
                    // that first enables the button, and not on every later daub of the card.
                    if (!view.IsBingoButtonEnabled(card))
                    {
                        view.EnableBingoButton(card);

                        if (roundModel.BingoPointerShowDelayMs.HasValue)
                        {
                            view.PostBingoPointerEventWithDelay(card, roundModel.BingoPointerShowDelayMs.Value);
                        }
                    }
                }

                // Both delays are optional. With no value configured, the pointer and the
                // automatic bingo are skipped.
                if (roundModel.AllCellsDaubedAutoBingoDelayMs.HasValue && card.AreAllCellsDaubed)
                {
                    view.PlayBingoWithDelay(card, roundModel.AllCellsDaubedAutoBingoDelayMs.Value);
                }

                result = FtueTutorialEventHandlerResult.Handled;
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }

}
