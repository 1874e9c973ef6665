/*
 * Combines the wheel-mode animation view with a partial view. WithRewardIcon returns the same
 * interface type, so calls can be chained.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;

namespace BB.Bingo.RoomModules.BigWin.RoundSummary.Views
{
    interface IBigWinRegularWinAnimView : IBigWinWheelModAnimView, IRoundSummaryPartialView
    {
        IBigWinRegularWinAnimView WithRewardIcon(IContentView icon);
    }
}
