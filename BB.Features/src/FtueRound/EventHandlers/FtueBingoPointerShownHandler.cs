/*
 * Handles the "bingoPointerShown" event by hiding the powerup pointer if it is active, so that the
 * bingo pointer is the only one of the two left showing.
 */
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueBingoPointerShownHandler : IFtueRoundEventHandler
    {
        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            if (e.Name == "bingoPointerShown")
            {
                if (view.IsPowerupPointerActive)
                {
                    view.HidePowerupPointer();
                }
                // The event counts as handled even when no powerup pointer was active.
                result = FtueTutorialEventHandlerResult.Handled;
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
