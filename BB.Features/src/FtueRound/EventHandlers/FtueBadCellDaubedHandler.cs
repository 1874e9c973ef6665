/*
 * Handles the tutorial's "badCellDaubed" event by recording a bad daub on the card that owns the
 * event's cell, reaching the card through Cell.Card. Any other name, or that name on an event that
 * is not an FtueCellEvent, stays unhandled for other handlers.
 */
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueBadCellDaubedHandler : IFtueRoundEventHandler, IFtueTutorialEventHandler<IFtueRoundView>
    {
        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            if (e.Name == "badCellDaubed" && (e is FtueCellEvent cellEvent))
            {
                cellEvent.Cell.Card.AddBadDaub();
                result = FtueTutorialEventHandlerResult.Handled;
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
