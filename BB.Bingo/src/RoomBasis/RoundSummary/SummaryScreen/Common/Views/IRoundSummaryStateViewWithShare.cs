/*
 * Round summary state view whose collect and share buttons report clicks through events; showing
 * and hiding the share buttons are awaitable and take a cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views
{
    public interface IRoundSummaryStateViewWithShare : IRoundSummaryStateView, IFlyRewardPointsContainer
    {
        event Action CollectButtonClicked;
        event Action ShareButtonClicked;
        
        Task ShowShareButtonsAsync(CancellationToken token);
        Task HideShareButtonAsync(CancellationToken token);

    }
}
