/*
 * Exposes the mini-game finish: its left and right world positions, a rewards component, and an
 * awaitable win animation.
 */
using BB.Features.Views.Components;

using Monosyne;

using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame.Views
{
    internal interface IPlainTrailMiniGameFinishComponent
    {
        Vector2D LeftWorldPosition { get; }
        Vector2D RightWorldPosition { get; }
        IRewardsComponent RewardsComponent { get; }

        Task ShowWinAnimationAsync();
    }
}
