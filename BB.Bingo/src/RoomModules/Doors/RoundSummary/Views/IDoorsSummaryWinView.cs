/*
 * Summary win part that shows and hides a credits reward and a chest reward, sets the credit
 * amount and a state reward view, and raises CreditsReached. The hides come with and without the
 * door; every show and hide is awaitable, and only the chest show is cancellable and takes a frame
 * pulse.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using Monosyne;

namespace BB.Bingo.RoomModules.Doors.RoundSummary.Views
{
    public interface IDoorsSummaryWinView : IRoundSummaryPartialView, IFlyRewardPointsContainer
    {
        event System.Action CreditsReached;
        void SetCreditsAmountReward(long value);
        void SetStateRewardView(IContentView view);
        Task ShowCreditsRewardAsync();
        Task ShowChestRewardAsync(IFramePulse framePulse, System.Threading.CancellationToken cancellationToken);
        Task HideCreditsRewardAsync();
        Task HideChestWithDoorAsync();
        Task HideCreditWithDoorAsync();
        Task HideDoorAsync();
    }
}
