/*
 * Specifies a round summary state view that also supplies fly reward points. It shows and hides
 * the chest asynchronously, sets or hides a chest count, and takes an IChestPartialView to
 * display.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using ContentSystem.Scenes;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.TreasureChests.OrdinaryChest.RoundSummary.Views
{
    internal interface IChestStateView : IRoundSummaryStateView, IContentView, IDisposableOwner, IFlyRewardPointsContainer
    {
        Task ShowChestAsync();

        Task HideChestAsync();

        void HideChestCount();

        void SetChestsCount(int count);

        void SetChestView(IChestPartialView view);
    }
}
