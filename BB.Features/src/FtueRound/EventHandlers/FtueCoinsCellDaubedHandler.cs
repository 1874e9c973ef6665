/*
 * When a daubed cell has the Coins modifier, adds the round's per-cell coin prize to the daubed
 * coins on the shared round model. The view is not touched here.
 */
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueCoinsCellDaubedHandler : IFtueCellDaubedHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtueCoinsCellDaubedHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.High;

        public bool TryHandle(FtueEvent e, IFtueRoundView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            // The property pattern fails for an event with a null Cell or any other modifier, and
            // the result stays Unhandled.
            if (e is FtueCellEvent { Cell: { Modifier: FtueCellModifiers.Coins } })
            {
                FtueRoundModel roundModel = _infoProvider.RoundModel;
                roundModel.AddDaubedCoins(roundModel.CellCoinsPrize);

                result = FtueTutorialEventHandlerResult.Handled;
            }
            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
