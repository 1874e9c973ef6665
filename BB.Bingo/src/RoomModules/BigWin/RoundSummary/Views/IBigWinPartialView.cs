/*
 * A round summary partial view for big wins whose one addition is an awaitable PlayAsync.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;

namespace BB.Bingo.RoomModules.BigWin.RoundSummary.Views
{
    interface IBigWinPartialView : IRoundSummaryPartialView
    {
        Task PlayAsync();
    }
}
