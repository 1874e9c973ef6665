/*
 * Internal round-summary state for the double payout, adding awaitable show and hide calls to the
 * summary state and fly-reward-points container contracts.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;

namespace BB.Bingo.RoomModules.DoublePayout.RoundSummary
{
    internal interface IDoublePayoutStateView : IRoundSummaryStateView, IFlyRewardPointsContainer
    {
        Task ShowDoublePayoutAsync();
        Task HideDoublePayoutAsync();
    }
}
