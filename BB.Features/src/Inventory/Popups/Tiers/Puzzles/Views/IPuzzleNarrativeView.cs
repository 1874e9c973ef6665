using BB.Assets;

namespace BB.Features.Inventory.Popups.Tiers.Puzzles.Views
{
    /// <summary>
    /// The narrative image of a city's puzzle tier, placed inside the complete-tier popup.
    /// </summary>
    public interface IPuzzleNarrativeView : IContentView
    {
    }
}
