/*
 * Declares the final milestone on the map. It has reaction, defeat, finish and idle states, some
 * of them awaitable, and a slot for a final rewards container view.
 */
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
    internal interface ICatchAndFireMapFinalMilestoneView : IContentView, IDisposableOwner
    {
        ICatchAndFireMapFinalRewardsContainerView MapFinalRewardsContainerView { get; }

        Task SetStartReactionStateAsync();
        Task SetEndReactionStateAsync();
        void SetReactionState();
        Task SetDefeatStateAsync();
        void SetDefeatIdleState();
        Task SetFinishStateAsync();
        void SetIdleState();
        void AddFinalRewardsContainerView(ICatchAndFireMapFinalRewardsContainerView view);
    }
}
