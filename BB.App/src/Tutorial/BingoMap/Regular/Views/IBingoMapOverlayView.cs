using BB.Assets;

namespace BB.App.Tutorial.BingoMap.Regular.Views
{
    /// <summary>
    /// Overlay of the bingo map screen that the map tutorials spotlight.
    /// </summary>
    public interface IBingoMapOverlayView : IContentView
    {
    }
}
