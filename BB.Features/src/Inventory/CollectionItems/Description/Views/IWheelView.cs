using BB.Assets;

namespace BB.Features.Inventory.CollectionItems.Description.Views
{
    /// <summary>
    /// The card WheelView shows in the collection item's description popup.
    /// </summary>
    public interface IWheelView : IContentView
    {
    }
}
