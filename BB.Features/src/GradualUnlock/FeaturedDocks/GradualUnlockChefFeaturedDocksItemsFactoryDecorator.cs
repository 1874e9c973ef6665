/*
 * Decorates the chef featured-docks item factory. It delegates item creation to the wrapped
 * factory, then overwrites the item's LockState with the gradual-unlock resolver's answer for the
 * Chef feature.
 */
using BB.Features.Chef.External.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.FeaturedDocks
{
    internal class GradualUnlockChefFeaturedDocksItemsFactoryDecorator : IChefFeaturedDocksItemsFactory
    {
        private readonly IChefFeaturedDocksItemsFactory _itemsFactory;
        private readonly IGradualUnlockFeaturedDocItemLockStateResolver _itemLockStateResolver;

        public GradualUnlockChefFeaturedDocksItemsFactoryDecorator(
            IChefFeaturedDocksItemsFactory itemsFactory,
            IGradualUnlockFeaturedDocItemLockStateResolver itemLockStateResolver)
        {
            _itemsFactory = itemsFactory;
            _itemLockStateResolver = itemLockStateResolver;
        }

        public Item Create(int chefId, FeaturedDocksDataModel dataModel, long? timer)
        {
            var item = _itemsFactory.Create(chefId, dataModel, timer);
            // Whatever lock state the wrapped factory set is replaced, so chef items follow
            // gradual-unlock state; chefId, data model and timer play no part in it.
            item.LockState = _itemLockStateResolver.Resolve(GradualUnlockFeature.Chef);
            return item;
        }
    }
}
