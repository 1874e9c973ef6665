using BB.Assets;

namespace BB.Features.Inventory.CollectionItems.Description.Views
{
    /// <summary>
    /// The card BlitzyTreasureView shows in the collection item's description popup.
    /// </summary>
    public interface IBlitzyTreasureView : IContentView
    {
    }
}
