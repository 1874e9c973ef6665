/*
 * Handles a missedDaubsRequested event by marking every cell still ReadyForDaub, on every card, as
 * a missed daub. It then freezes the round, pauses balls and power-ups, and shows the missed-daubs
 * overlay for all cards. While either the missed-bingo or the missed-daubs overlay is up, the
 * request is ignored and returns false, so a second overlay is not opened on top.
 */
namespace BB.Features.FtueRound.EventHandlers
{
    using System.Runtime.CompilerServices;
    using Infrastructure;
    using Models;
    using Views;

    internal class FtueMissedDaubsRequestedHandler : IFtueRoundEventHandler, IFtueTutorialEventHandler<IFtueRoundView>
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtueMissedDaubsRequestedHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;
            if (e.Name != "missedDaubsRequested" || view.IsMissedBingoShown || view.IsMissedDaubsShown)
            {
                return (result != FtueTutorialEventHandlerResult.Unhandled);
            }

            FtueRoundModel roundModel = _infoProvider.RoundModel;
            foreach (FtueCard card in roundModel.Cards)
            {
                foreach (FtueCell cell in card.Cells)
                {
                    // Cells in any other state are left unchanged. A card with two ReadyForDaub
                    // cells gets exactly those two marked.
                    if (cell.State != FtueCellState.ReadyForDaub)
                    {
                        continue;
                    }

                    cell.MarkMissedDaub();
                }
            }

            roundModel.AddMissedDaubsFreeze();
            view.PauseBalls();
            view.PausePowerups();

            view.ShowMissedDaubs(roundModel.Cards);
            result = FtueTutorialEventHandlerResult.Handled;

            return (result != FtueTutorialEventHandlerResult.Unhandled);
        }
    }
}
