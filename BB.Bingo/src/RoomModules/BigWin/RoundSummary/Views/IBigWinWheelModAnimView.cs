/*
 * Summary animation for a wheel win. It sets an int amount, plays and hides asynchronously, and
 * hides the reward icon separately. It also returns a Vector2D start point for a flying reward of
 * a given RewardType.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.Models.Rewards;
using Monosyne;

namespace BB.Bingo.RoomModules.BigWin.RoundSummary.Views
{
    interface IBigWinWheelModAnimView : IRoundSummaryPartialView
    {
        void SetAmount(int amount);
        Task HideAsync();
        Vector2D GetFlyRewardStartPoint(RewardType type); 
        void HideRewardIcon();
        Task PlayAsync();
    }
}
