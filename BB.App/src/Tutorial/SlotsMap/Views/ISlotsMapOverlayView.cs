using BB.Assets;

namespace BB.App.Tutorial.SlotsMap.Views
{
    /// <summary>
    /// Overlay of the slots map screen that the map tutorials spotlight.
    /// </summary>
    public interface ISlotsMapOverlayView : IContentView
    {
    }
}
