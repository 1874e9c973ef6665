/*
 * Scrollable content view bound to a StickerViewModel that takes two sizes fluently, one for the
 * sticker and one for its container.
 */
using BB.Assets;
using BB.Features.Albums.Common.Models;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.MVC;

namespace BB.Features.Albums.Common.Stickers.Views
{
    public interface IStickerContainerTemplateView :
        IContentView,
        IDataView<StickerViewModel>,
        IScrollItem
    {
        IStickerContainerTemplateView WithSizes(Size stickerSize, Size containerSize);
    }
}
