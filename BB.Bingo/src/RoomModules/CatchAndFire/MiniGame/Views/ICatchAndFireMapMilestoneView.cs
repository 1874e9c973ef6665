/*
 * Declares a milestone view on the map. It has a rewards component, collect, collected, show and
 * idle states, and a size chosen by index.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
    internal interface ICatchAndFireMapMilestoneView : IContentView, IDisposableOwner
    {
        IRewardsComponent RewardsComponent { get; }

        void SetCollectedState();
        void SetCollectState();
        Task SetShowStateAsync();
        void SetIdleState();
        void SetSize(int sizeIndex);
    }
}
