/*
 * Handles the "bingoPointerRequested" event by marking the missed-bingo pointer on the event's
 * card and showing the bingo pointer for that card on the round view, unless missed daubs are
 * already on screen.
 */
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueBingoPointerRequestedHandler : IFtueRoundEventHandler
    {
        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            if (e.Name == "bingoPointerRequested")
            {
                // If the event is not a card event, or missed daubs are showing, the result stays
                // Unhandled and false is returned.
                if (e is FtueCardEvent cardEvent && !view.IsMissedDaubsShown)
                {
                    FtueCard card = cardEvent.Card;
                    card.ApplyMissedBingoPointer();
                    view.ShowBingoPointer(card);
                    result = FtueTutorialEventHandlerResult.Handled;
                }
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
