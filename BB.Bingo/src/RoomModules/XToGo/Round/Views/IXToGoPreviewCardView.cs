/*
 * XToGo view variant that can also set the balls-left count statically.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.XToGo.Round.Views;

internal interface IXToGoPreviewCardView : IXToGoView, IContentView, IDisposableOwner
{
    void SetBallsLeftStatic(int balls);
}
