/*
 * Maps each gradual-unlock feature to the UI items that stay locked until it unlocks, for use with
 * the model's AddLockableItems.
 */
using System;
using System.Collections.Generic;

namespace BB.Features.GradualUnlock.Model
{
    public static class GradualUnlockFeatureExtensions
    {
        public static IEnumerable<GradualUnlockLockableItem> GetLockableItems(this GradualUnlockFeature feature)
        {
            switch (feature)
            {
                // SpecialEvents locks two items, Chef only the lobby icon, and SeasonalRooms the
                // featured docks.
                case GradualUnlockFeature.SpecialEvents:
                    yield return GradualUnlockLockableItem.RoomIcon;
                    yield return GradualUnlockLockableItem.LobbyIcon;
                    break;
                case GradualUnlockFeature.Chef:
                    yield return GradualUnlockLockableItem.LobbyIcon;
                    break;
                case GradualUnlockFeature.SeasonalRooms:
                    yield return GradualUnlockLockableItem.FeaturedDocks;
                    break;
                // These features yield an empty sequence.
                case GradualUnlockFeature.Undefined:
                case GradualUnlockFeature.Teams:
                case GradualUnlockFeature.BonusRooms:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(feature), feature, null);
            }
        }
    }
}
