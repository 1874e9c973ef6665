/*
 * Handles a missedBingoRequested tutorial event by freezing the card that missed its bingo and
 * showing the missed-bingo popup for it. Events with another name, or events that carry no card,
 * are left unhandled and return false; otherwise the method returns true.
 */
namespace BB.Features.FtueRound.EventHandlers
{
    using System.Runtime.CompilerServices;
    using Infrastructure;
    using Models;
    using Views;

    internal class FtueMissedBingoRequestedHandler : IFtueRoundEventHandler, IFtueTutorialEventHandler<IFtueRoundView>
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtueMissedBingoRequestedHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;
            if (e.Name != "missedBingoRequested" || e is not FtueCardEvent cEvt)
            {
                return (result != FtueTutorialEventHandlerResult.Unhandled);
            }

            FtueCard card = cEvt.Card;
            // The missed-daubs overlay is closed first, so it is not left open under the bingo
            // popup.
            if (view.IsMissedDaubsShown)
            {
                view.HideMissedDaubs();
            }

            view.PauseBalls();
            card.ApplyMissedBingoFreeze();

            // The popup receives the total number of cards in the round, for example 2 in a
            // two-card round.
            view.ShowMissedBingoPopup(card, _infoProvider.RoundModel.Cards.Count);
            result = FtueTutorialEventHandlerResult.Handled;

            return (result != FtueTutorialEventHandlerResult.Unhandled);
        }
    }
}
