/*
 * Creates data-view bindings for a sticker set grid, sticker info and sticker selection, each with
 * a capacity; the set and info bindings also take a visualization config and sizes.
 */
using BB.Features.Albums.Common.Stickers;
using Monosyne;
using Monosyne.MVC;

namespace BB.Features.Albums.Common.Layout
{
    internal interface IAlbumBindingFactory
    {
        IDataViewBinding CreateSet(StickerViewElementsVisualizationConfig viewConfig, Size size, int capacity);
        IDataViewBinding CreateStickerInfo(StickerViewElementsVisualizationConfig viewConfig, Size stickerSize, Size containerSize, int capacity);
        IDataViewBinding CreateSelectSticker(int capacity);
    }
}
