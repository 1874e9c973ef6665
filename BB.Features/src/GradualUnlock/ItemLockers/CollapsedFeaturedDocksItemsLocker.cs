/*
 * Opens the featured docks for seasonal rooms once the SeasonalRooms model is unlocking, and
 * records a visit if the next dock event is a seasonal room. The guards match the Chef locker but
 * apply to the FeaturedDocks item. After unlocking, the cache's locked-seasonal-offer flag is
 * cleared, and the aggregator is updated with a new, empty configuration. The method then awaits
 * the first event from the dock event stream.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.GradualUnlock.FeaturedDocks;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;
using BB.Features.Utils;
using Core.Threading;

namespace BB.Features.GradualUnlock.ItemLockers
{
    class CollapsedFeaturedDocksItemsLocker : IGradualUnlockItemLocker
    {
        private readonly IGradualUnlockRepository _repository;
        private readonly IGradualUnlockFeaturedDocksStorage _storage;
        private readonly IFeaturedDocksDtoCache _featuredDocksDtoCache;
        private readonly FeaturedDockEventAggregator _featuredDockEventAggregator;
        private readonly ISceneHolder _sceneHolder;

        public CollapsedFeaturedDocksItemsLocker(IGradualUnlockRepository repository,
            IGradualUnlockFeaturedDocksStorage storage,
            IFeaturedDocksDtoCache featuredDocksDtoCache,
            FeaturedDockEventAggregator featuredDockEventAggregator,
            ISceneHolder sceneHolder)
        {
            _repository = repository;
            _storage = storage;
            _featuredDocksDtoCache = featuredDocksDtoCache;
            _featuredDockEventAggregator = featuredDockEventAggregator;
            _sceneHolder = sceneHolder;
        }

        public async Task TryUnlockAsync(CancellationToken token)
        {
            // Returns without side effects unless a SeasonalRooms model exists, is Unlocking,
            // still has FeaturedDocks locked, and the scene is the bingo map.
            if (!_repository.TryGet(GradualUnlockFeature.SeasonalRooms, out GradualUnlockModel model)
                || model.State != GradualUnlockState.Unlocking
                || !model.HasLockedItem(GradualUnlockLockableItem.FeaturedDocks)
                || _sceneHolder.Scene != SceneType.BingoMap)
                return;

            model.UnlockItem(GradualUnlockLockableItem.FeaturedDocks);
            // The cache flag is cleared before the configuration update, so whatever the update
            // reads from the cache already sees the offer as unlocked.
            _featuredDocksDtoCache.IsLockedSeasonalOffer = false;
            _featuredDockEventAggregator.UpdateConfiguration(new FeaturedDocksConfiguration(), true);

            // Only the first event counts: if the player's first dock interaction is anything
            // other than a seasonal room, the feature stays unvisited.
            var featuredDockType = await _featuredDockEventAggregator.FeaturedDockDocument.EventStream.WaitFirstAsync(token);
            if (featuredDockType == ItemType.SeasonalRoom)
                _repository.SetVisited(GradualUnlockFeature.SeasonalRooms);
        }
    }
}
