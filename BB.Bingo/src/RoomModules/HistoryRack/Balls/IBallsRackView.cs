/*
 * Balls history rack view contract: a disposable owner with a button, show, hide, reset and
 * per-ball marking.
 */
using ContentSystem.Scenes;
using BB.Assets;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.HistoryRack.Balls
{
    interface IBallsRackView : IContentView, IDisposableOwner
    {
        ButtonNode BallsBtn { get; }
        void Show();
        void Hide();
        void Reset();
        void ShowMark(int ball);
    }
}
