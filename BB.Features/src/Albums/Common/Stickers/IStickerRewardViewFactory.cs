/*
 * Builds a sticker reward content view from options and a size; destination defaults to
 * RewardDestination.Default.
 */
using BB.Assets;
using BB.Features.Rewards;
using Monosyne;

namespace BB.Features.Albums.Common.Stickers
{
    public interface IStickerRewardViewFactory
    {
        IContentView Create(AlbumStickerOptions options, Size size, RewardDestination destination = RewardDestination.Default);
    }
}
