/*
 * Popup with a Unit result that displays a missing rarity amount given as an int.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Features.Albums.Common.Layout.Crafting.Views
{
    public interface IYouAlmostTherePopup : IContentViewWithResult<Unit>
    {
        int MissingRarity { set; }
    }
}
