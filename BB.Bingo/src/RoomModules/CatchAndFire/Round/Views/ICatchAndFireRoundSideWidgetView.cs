/*
 * Declares the round side widget, with show, mode and bingo count setters and the world position
 * where a flying item ends.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.CatchAndFire.Round.Views
{
    internal interface ICatchAndFireRoundSideWidgetView : IContentView, IDisposableOwner
    {
        void Show();
        void SetMode(int modeIndex);
        void SetBingoCount(int bingosCount);
        Vector2D GetFlyingItemFlyEndWorldPosition();
    }
}
