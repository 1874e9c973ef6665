/*
 * Unlocks the lobby icon item of the special-events feature once that feature is Unlocking and the
 * bingo map scene is active. It asks the featured-dock configuration which item type the dock
 * currently features. When that type is special events, it publishes the tab-unlocked event and
 * marks the lobby icon unlocked on the model. For any other type it only logs a warning, so the
 * item stays locked and a later call passes the guards again.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;
using BB.Features.Utils;
using Monosyne.Dev;

namespace BB.Features.GradualUnlock.ItemLockers
{
    internal class SpecialEventsItemLocker : IGradualUnlockItemLocker
    {
        private readonly IGradualUnlockRepository _repository;
        private readonly IFeaturedDocksConfigurationProvider _featuredDocksConfigurationProvider;
        private readonly FeaturedDockEventAggregator _featuredDockEventAggregator;
        private readonly ISceneHolder _sceneHolder;

        public SpecialEventsItemLocker(
            IGradualUnlockRepository repository,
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
            // Any failing guard returns a completed task. The guards cover a missing feature, a
            // state other than Unlocking, no locked lobby icon, and a scene other than the map.
            if (!_repository.TryGet(GradualUnlockFeature.SpecialEvents, out var model)
                || model.State != GradualUnlockState.Unlocking
                || !model.HasLockedItem(GradualUnlockLockableItem.LobbyIcon)
                || _sceneHolder.Scene != SceneType.BingoMap)
            {
                return Task.CompletedTask;
            }

            return UnlockAsync(model, token);
        }

        private async Task UnlockAsync(GradualUnlockModel model, CancellationToken token)
        {
            var featuredDockType = await _featuredDocksConfigurationProvider.GetFeaturedItemTypeAsync();

            switch (featuredDockType)
            {
                case ItemType.SpecialEvents:
                    _featuredDockEventAggregator.Publish(new SpecialEventTabUnlockedEvent());
                    // The item is marked unlocked only in this branch, so the default branch
                    // leaves HasLockedItem true for the next attempt.
                    model.UnlockItem(GradualUnlockLockableItem.LobbyIcon);
                    break;

                default:
                    Log.W($"{nameof(SpecialEventsItemLocker)}::{nameof(UnlockAsync)} Skipping unlocking because featured dock type is '{featuredDockType}'");
                    break;
            }
        }
    }
}
