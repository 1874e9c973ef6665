/*
 * Wraps another city dock items factory. The inner factory builds each item. Bingo cities in the
 * special or seasonal category then get a lock state from the gradual-unlock resolver, mapped to
 * bonus rooms or seasonal rooms. Every other item passes through unchanged.
 */
using BB.Features.City.FeaturedDock;
using BB.Features.City.Models;
using BB.Features.FeaturedDocks.Models;
using static BB.Features.FeaturedDocks.Models.CardInfo;
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.FeaturedDocks
{
    internal class GradualUnlockCityFeatureDockItemsFactoryDecorator : ICityFeaturedDocksItemsFactory
    {
        private readonly ICityFeaturedDocksItemsFactory _itemsFactory;
        private readonly IGradualUnlockFeaturedDocItemLockStateResolver _itemLockStateResolver;

        public GradualUnlockCityFeatureDockItemsFactoryDecorator(
            ICityFeaturedDocksItemsFactory itemsFactory,
            IGradualUnlockFeaturedDocItemLockStateResolver itemLockStateResolver)
        {
            _itemsFactory = itemsFactory;
            _itemLockStateResolver = itemLockStateResolver;
        }

        public Item Create(int cityId, BadgeType badgeType, Size size, bool isDock)
        {
            var item = _itemsFactory.Create(cityId, badgeType, size, isDock);
            // Non-bingo cities return untouched and keep whatever lock state the inner factory
            // gave them.
            if (item.CityType != CityType.Bingo)
            {
                return item;
            }

            // Categories other than Special and Seasonal fall through the switch, so a bingo item
            // in any other category keeps the inner factory's lock state.
            switch (item.CityCategory)
            {
                case CityCategory.Special:
                    item.LockState = _itemLockStateResolver.Resolve(GradualUnlockFeature.BonusRooms);
                    break;
                case CityCategory.Seasonal:
                    item.LockState = _itemLockStateResolver.Resolve(GradualUnlockFeature.SeasonalRooms);
                    break;
            }

            return item;
        }
    }
}
