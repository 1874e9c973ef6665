/*
 * On "daubAlertRequested" for a cell, shows a daub alert on that cell only while three things
 * hold: the cell is not daubed, its card's bingo pattern is not won and the round is not over.
 */
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueDaubAlertRequestedHandler : IFtueRoundEventHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtueDaubAlertRequestedHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            if (e.Name == "daubAlertRequested")
            {
                // If the event is not a cell event or any check fails, no alert is shown, the
                // result stays Unhandled and false is returned.
                if (e is FtueCellEvent cellEvent && !cellEvent.Cell.IsDaubed && !cellEvent.Cell.Card.BingoPattern.IsWon
                    && !_infoProvider.RoundModel.IsRoundOver)
                {
                    view.ShowDaubAlert(cellEvent.Cell);
                    result = FtueTutorialEventHandlerResult.Handled;
                }
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
