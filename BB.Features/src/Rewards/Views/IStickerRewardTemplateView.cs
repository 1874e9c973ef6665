/*
 * Declares a content view that holds one sticker view with its StickerViewModel. RemoveSticker
 * returns an IContentView.
 */
using BB.Assets;
using BB.Features.Albums.Common.Models;
using Monosyne;

namespace BB.Features.Rewards.Views
{
    public interface IStickerRewardTemplateView : IContentView
    {
        void SetSticker(IContentView stickerView, StickerViewModel viewModel);
        IContentView RemoveSticker();
        Size ContainerSize { get; }
    }
}
