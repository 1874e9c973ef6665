/*
 * Grand rewards on the mini-game track; its world position can be set, so callers can move it, and
 * it can be shown or hidden.
 */
using BB.Features.Views.Components;

using Monosyne;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame.Views
{
    internal interface IPlainTrailMiniGameGrandRewardsComponent
    {
        IRewardsComponent RewardsComponent { get; }

        Vector2D WorldPosition { get; set; }

        void Hide();
        void Show();
    }
}
