/*
 * Declares a disposable container for final milestone rewards that exposes only its rewards
 * component.
 */
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
    internal interface ICatchAndFireFinalMilestoneRewardsContainerView : IContentView, IDisposableOwner
    {
        IRewardsComponent RewardsComponent { get; }
    }
}
