/*
 * Translates a feature's gradual-unlock model into the lock state shown on a featured-dock item,
 * reading the model from the repository on each call.
 */
using System;
using BB.Features.FeaturedDocks.Models;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.FeaturedDocks
{
    internal class GradualUnlockFeaturedDocItemLockStateResolver : IGradualUnlockFeaturedDocItemLockStateResolver
    {
        private readonly IGradualUnlockRepository _repository;

        public GradualUnlockFeaturedDocItemLockStateResolver(IGradualUnlockRepository repository)
        {
            _repository = repository;
        }

        public ItemLockState Resolve(GradualUnlockFeature feature)
        {
            // A feature with no stored model is treated as unlocked.
            if (!_repository.TryGet(feature, out var model))
            {
                return ItemLockState.Unlocked;
            }

            switch (model.State)
            {
                case GradualUnlockState.Locked:
                    return ItemLockState.Locked;
                // While unlocking, an item stays Locked as long as the model still lists LobbyIcon
                // as locked. For example, Unlocking with LobbyIcon locked gives Locked, and
                // Unlocking without it gives Unlocking.
                case GradualUnlockState.Unlocking:
                    if (model.HasLockedItem(GradualUnlockLockableItem.LobbyIcon))
                    {
                        return ItemLockState.Locked;
                    }

                    return ItemLockState.Unlocking;
                case GradualUnlockState.Unlocked:
                    return ItemLockState.Unlocked;
                default:
                    // Any state value outside the three handled ones throws.
                    throw new ArgumentOutOfRangeException(nameof(model.State), model.State, null);
            }
        }
    }
}
