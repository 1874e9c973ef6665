/*
 * Content view that shows a badge loaded from a path and can be reset.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.YouCanWin.Board.Views;

internal interface IBadgeView : IContentView, IDisposableOwner
{
    void SetBadge(string path);
    void Reset();
}
