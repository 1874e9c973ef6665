/*
 * Creates the view for a collected item by dispatching on reward type. Collection items go to the
 * collection item factory, album stickers to the sticker factory, and chef ingredients to the chef
 * factory. IsSupported lists exactly the types that Create handles, so callers can check before
 * calling and avoid the exception.
 */
using System;
using BB.Assets;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Chef.External.Rewards;
using BB.Features.City.Models;
using BB.Features.Models.Rewards;
using BB.Utils;
using Monosyne;

namespace BB.Features.Rewards
{
    internal class CollectedItemViewFactory : ICollectedItemViewFactory
    {
        public CollectedItemViewFactory(ICollectionItemViewFactory collectionItemViewFactory, IStickerRewardViewFactory stickerRewardViewFactory, IChefRewardViewFactory chefRewardViewFactory)
        {
            _collectionItemViewFactory = collectionItemViewFactory;
            _stickerRewardViewFactory = stickerRewardViewFactory;
            _chefRewardViewFactory = chefRewardViewFactory;
        }

        /// <summary>
        /// options may be null only for collection rewards. Sticker and ingredient rewards read
        /// options.FeatureId directly, as the album id or the chef id. Any other type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public IContentView Create(RewardType rewardType, int id, Size size, CollectedItemViewFactoryOptions options)
        {
            switch (rewardType)
            {
                case RewardType.Collection:
                case RewardType.FreeCollection:
                    var isCustomCentering = options != null && options.IsCustomCentering;
                    return CreateCollectionView(id, size, isCustomCentering);
                case RewardType.AlbumSticker:
                    return CreateAlbumStickerView(options.FeatureId, id, options.Rarity, size);
                case RewardType.ChefIngredient:
                    return CreateChefIngredientView(options.FeatureId, id, size);
                default:
                    throw new ArgumentOutOfRangeException(nameof(rewardType));
            }
        }

        public bool IsSupported(RewardType rewardType) =>
            rewardType.In(RewardType.Collection, RewardType.FreeCollection, RewardType.AlbumSticker, RewardType.ChefIngredient);

        private IContentView CreateCollectionView(int collectionId, Size size, bool isCustomCentering)
        {
            return _collectionItemViewFactory.CreateCollectionItemView(collectionId, size, isCustomCentering: isCustomCentering);
        }

        /// <summary>
        /// Builds sticker options that are always marked tradable and uses the default destination.
        /// The rarity comes from the caller's options.
        /// </summary>
        private IContentView CreateAlbumStickerView(int albumId, int stickerId, RewardRarity rarity, Size size)
        {
            var options = new AlbumStickerOptions
            {
                AlbumId = albumId,
                StickerId = stickerId,
                IsTradable = true,
                Rarity = rarity
            };
            return _stickerRewardViewFactory.Create(options, size, RewardDestination.Default);
        }

        /// <summary>
        /// Builds an ingredient with only the chef id, the ingredient id and the tradable flag set.
        /// Amount stays 0 and Title stays empty.
        /// </summary>
        private IContentView CreateChefIngredientView(int chefId, int ingredientId, Size size)
        {
            var options = new ChefIngredientOptions
            {
                ChefId = chefId,
                IngredientId = ingredientId,
                IsTradable = true
            };
            return _chefRewardViewFactory.CreateIngredientView(options, size, RewardDestination.Default);
        }

        private readonly ICollectionItemViewFactory _collectionItemViewFactory;
        private readonly IStickerRewardViewFactory _stickerRewardViewFactory;
        private readonly IChefRewardViewFactory _chefRewardViewFactory;
    }

    /// <summary>
    /// The same options object serves every reward type. FeatureId means an album id or a chef id
    /// depending on the type, and CollectionType is not read by CollectedItemViewFactory.
    /// </summary>
    public class CollectedItemViewFactoryOptions
    {
        public int FeatureId;
        public RewardRarity Rarity;
        public CollectionType CollectionType;
        public bool IsCustomCentering;
    }
}
