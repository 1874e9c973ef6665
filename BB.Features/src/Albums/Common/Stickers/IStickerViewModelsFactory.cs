/*
 * Builds sticker view models. Single models come from an album and sticker id, from options, or in
 * completed form from a reward model, and arrays come from an album and set id.
 */
using BB.Features.Albums.Common.Models;
using BB.Features.Rewards;
using BB.Features.Models.Rewards;
using BB.Features.Albums.Common.Communication;

namespace BB.Features.Albums.Common.Stickers
{
    public interface IStickerViewModelsFactory
    {
        StickerViewModel Create(
            int albumId,
            int stickerId);

        StickerViewModel Create(AlbumStickerOptions options);

        StickerViewModel CreateCompleted(RewardModel reward);

        StickerViewModel[] CreateMany(int albumId, int setId);

        /// <summary>
        /// This overload also takes the user's AlbumSticker array and whether the models can be
        /// clicked.
        /// </summary>
        StickerViewModel[] CreateMany(
            int albumId,
            int setId,
            AlbumSticker[] userStickers,
            bool canBeClicked);

        /// <summary>
        /// Static models come from the given sticker array and take no clickable flag.
        /// </summary>
        StickerViewModel[] CreateStatic(
            int albumId,
            int setId,
            AlbumSticker[] stickers);
    }
}
