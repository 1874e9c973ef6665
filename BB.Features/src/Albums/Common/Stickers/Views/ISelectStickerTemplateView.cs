using BB.Assets;
using BB.Features.Albums.Common.Models;
using BB.UI.ModelView;

namespace BB.Features.Albums.Common.Stickers.Views
{
    /// <summary>
    /// Scroll item of a sticker the player can select.
    /// </summary>
    public interface ISelectStickerTemplateView :
        IContentView,
        IDataView<SelectStickerViewModel>
    {
    }
}
