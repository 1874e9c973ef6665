/*
 * Declares a content view that is also a disposable owner and carries a readable and writable
 * integer SectorId.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal interface IThanksgivingWheelSectorIndicatorView : IContentView, IDisposableOwner
    {
        int SectorId { get; set; }
    }
}
