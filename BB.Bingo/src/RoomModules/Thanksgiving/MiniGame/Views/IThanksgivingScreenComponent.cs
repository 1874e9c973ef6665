/*
 * Exposes the world position of the screen's right side.
 */
using Monosyne;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal interface IThanksgivingScreenComponent
    {
        Vector2D RightScreenSideWorldPosition { get; }
    }
}
