/*
 * Declares the final rewards container on the map, with a rewards component, an unlock state and
 * an awaitable state that hides the rewards.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
    internal interface ICatchAndFireMapFinalRewardsContainerView : IContentView, IDisposableOwner
    {
        IRewardsComponent RewardsComponent { get; }

        void SetUnlockState();
        Task SetHideRewardsStateAsync();
    }
}
