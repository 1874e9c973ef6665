/*
 * Scrollable content view bound to an EmptyStickerViewModel, with a fluent WithSize that returns
 * the same interface for chaining.
 */
using BB.Assets;
using BB.Features.Albums.Common.Models;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.MVC;

namespace BB.Features.Albums.Common.Stickers.Views
{
    public interface IEmptyStickerTemplateView :
        IContentView,
        IDataView<EmptyStickerViewModel>,
        IScrollItem
    {
        IEmptyStickerTemplateView WithSize(Size size);
    }
}
