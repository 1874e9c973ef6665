/*
 * Popup with a bool result that takes the rarity to spin as a write-only int.
 */
using BB.Assets;

namespace BB.Features.Albums.Common.Layout.Crafting.Views
{
    public interface IExceededRarityPopup : IContentViewWithResult<bool>
    {
        int RarityToSpin { set; }
    }
}
