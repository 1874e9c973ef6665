/*
 * Unlocks the Chef lobby icon and records whether the player visited Chef right after it appears.
 * TryUnlockAsync proceeds only if four things hold: a Chef model exists, it is in the Unlocking
 * state, its lobby icon is still locked, and the player is on the bingo map. Otherwise it returns
 * a completed task. UnlockAsync then clears the icon from the model, pushes a rebuilt
 * featured-docks configuration to the shared aggregator, and waits for the next dock event. Chef
 * is marked visited only when that event is a Chef item.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;
using BB.Features.Utils;
using Core.Threading;

namespace BB.Features.GradualUnlock.ItemLockers
{
    class ChefItemLocker : IGradualUnlockItemLocker
    {
        private readonly IGradualUnlockRepository _repository;
        private readonly IFeaturedDocksConfigurationProvider _featuredDocksConfigurationProvider;
        private readonly FeaturedDockEventAggregator _featuredDockEventAggregator;
        private readonly ISceneHolder _sceneHolder;

        public ChefItemLocker(IGradualUnlockRepository repository,
            IFeaturedDocksConfigurationProvider featuredDocksConfigurationProvider,
            FeaturedDockEventAggregator featuredDockEventAggregator,
            ISceneHolder sceneHolder)
        {
            _repository = repository;
            _featuredDocksConfigurationProvider = featuredDocksConfigurationProvider;
            _featuredDockEventAggregator = featuredDockEventAggregator;
            _sceneHolder = sceneHolder;
        }

        public Task TryUnlockAsync(CancellationToken token)
        {
            // Every condition must pass, so a second call after a successful unlock does nothing,
            // because the lobby icon is no longer in the model's locked set.
            if (!_repository.TryGet(GradualUnlockFeature.Chef, out GradualUnlockModel model)
                || model.State != GradualUnlockState.Unlocking
                || !model.HasLockedItem(GradualUnlockLockableItem.LobbyIcon)
                || _sceneHolder.Scene != SceneType.BingoMap)
                return Task.CompletedTask;

            // The guard path returns Task.CompletedTask directly, and only the unlock path runs
            // the async state machine.
            return UnlockAsync(model, token);
        }

        private async Task UnlockAsync(GradualUnlockModel model, CancellationToken token)
        {
            // The item is removed before the configuration refresh, so a repeated TryUnlockAsync
            // during the await fails the HasLockedItem check instead of unlocking again.
            model.UnlockItem(GradualUnlockLockableItem.LobbyIcon);
            _featuredDockEventAggregator.UpdateConfiguration(_featuredDocksConfigurationProvider.Get(), true);

            // Waits for the first dock event after the refresh; only a Chef item marks Chef
            // visited, any other first item leaves it unvisited.
            var featuredDockType = await _featuredDockEventAggregator.FeaturedDockDocument.EventStream.WaitFirstAsync(token);
            if (featuredDockType == ItemType.Chef)
                _repository.SetVisited(GradualUnlockFeature.Chef);
        }
    }
}
