/*
 * Declares a disposable view for extra rewards that exposes their rewards component and the fly
 * animation length in milliseconds.
 */
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
    internal interface ICatchAndFireExtraRewardsContainerView : IContentView, IDisposableOwner
    {
        IRewardsComponent RewardsComponent { get; }
        float FlyAnimationDurationMs { get; }
    }
}
