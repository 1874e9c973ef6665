/*
 * Disposable content view that shows a balls-left count and can hide itself.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.XToGo.Round.Views;

internal interface IXToGoView : IContentView, IDisposableOwner
{
    void SetBallsLeft(int balls);

    void Hide();
}
