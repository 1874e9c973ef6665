/*
 * Handles the tutorial's "badBingoClicked" event by recording a bad bingo on the card that the
 * event carries. Any other event name, or that name on an event that is not an FtueCardEvent, is
 * left unhandled so that other handlers can take it.
 */
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueBadBingoClickedHandler : IFtueRoundEventHandler, IFtueTutorialEventHandler<IFtueRoundView>
    {
        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            if (e.Name == "badBingoClicked" && (e is FtueCardEvent cardEvent))
            {
                cardEvent.Card.AddBadBingo();
                result = FtueTutorialEventHandlerResult.Handled;
            }

            // True exactly when the card branch above ran and set Handled.
            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
