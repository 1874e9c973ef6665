using BB.Assets;
using Monosyne;

namespace BB.Features.Inventory.Popups.Collections.Views
{
    /// <summary>
    /// Tells the player that duplicate collection items are exchanged; it closes on its exchange
    /// button.
    /// </summary>
    public interface IBlitzyTreasureConvertDuplicatesPopup : IContentViewWithResult<Unit>
    {
    }
}
