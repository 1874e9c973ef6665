/*
 * Scrollable content view bound to a StickerViewModel and configured fluently with a visualization
 * config and a size; each With call returns the interface so the calls can be chained.
 */
using BB.Assets;
using BB.Features.Albums.Common.Models;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.MVC;

namespace BB.Features.Albums.Common.Stickers.Views
{
    public interface IStickerTemplateView :
        IContentView,
        IDataView<StickerViewModel>,
        IScrollItem
    {
        IStickerTemplateView WithConfig(StickerViewElementsVisualizationConfig viewConfig);

        IStickerTemplateView WithSize(Size size);
    }
}
