/*
 * Content view that plays the crafting sounds: popup close, progress increase and decrease, and
 * rarity exceeded.
 */
using BB.Assets;

namespace BB.Features.Albums.Common.Layout.Crafting.Views
{
    public interface IAlbumCraftingCommonSounds : IContentView
    {
        void PlayPopupCloseSound();
        void PlayProgressIncrease();
        void PlayProgressDecrease();
        void PlayRarityExceeded();
    }
}
