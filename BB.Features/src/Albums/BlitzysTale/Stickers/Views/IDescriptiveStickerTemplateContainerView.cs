/*
 * Container view that hosts one sticker template view at a time, through paired set and remove
 * calls; it takes sticker data from a view model and has a write-only default description.
 */
using BB.Assets;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers.Views;
using ContentSystem.Scenes;

namespace BB.Features.Albums.BlitzysTale.Stickers.Views
{
    public interface IDescriptiveStickerTemplateContainerView : IContentView
    {
        string DefaultDescription { set; }
        
        void SetStickerTemplateView(IStickerTemplateView stickerTemplateView);
        void RemoveStickerTemplateView(IStickerTemplateView stickerTemplateView);

        void SetData(StickerViewModel viewModel);
    }
}
