/*
 * Round summary state view that also holds fly-reward points. It takes a big-win partial view
 * through SetBigWinView and shows or hides the big-win part asynchronously.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;

namespace BB.Bingo.RoomModules.BigWin.RoundSummary.Views
{
    interface IBigWinStateView : IRoundSummaryStateView, IFlyRewardPointsContainer
    {
        Task ShowBigWinAsync();
        Task HideBigWinAsync();
        void SetBigWinView(IBigWinPartialView view);
    }
}
