/*
 * Converts collection items, album sticker view models and chef ingredient models into the common
 * GiftableItem shape. Each conversion copies Id and Name, and each source adds only what it
 * provides.
 */
using BB.Features.Albums.Common.Models;
using BB.Features.Chef.Domain.Models;
using BB.Features.GiftCenter.Models;
using BB.Features.Models.Collections;
using BB.Features.Rewards;
using BB.Features.Models.Rewards;

namespace BB.Features.GiftCenter.Utils
{
    static class GiftableItemExtensions
    {
        public static GiftableItem ToGiftableItem(this CollectionItem collectionItem)
        {
            // Only collection items supply a GiftType.
            return new GiftableItem()
            {
                GiftType = collectionItem.GiftType,
                Id = collectionItem.Id,
                Name = collectionItem.Name
            };
        }

        public static GiftableItem ToGiftableItem(this StickerViewModel viewModel)
        {
            return new GiftableItem()
            {
                Id = viewModel.Id,
                Name = viewModel.Name,
                Options = new CollectedItemViewFactoryOptions
                {
                    FeatureId = viewModel.AlbumId,
                    Rarity = (RewardRarity)viewModel.Rarity,
                }
            };
        }

        public static GiftableItem ToGiftableItem(this IngredientModel viewModel)
        {
            return new GiftableItem
            {
                Id = viewModel.Id,
                Name = viewModel.Name
            };
        }
    }
}
