/*
 * Builds read-only lists of profile badge view models for a display place, with an overload that
 * also takes an array of friend albums as input.
 */
using System.Collections.Generic;
using BB.Features.AchievementBadges.Profile;
using BB.Features.Models.Album;

namespace BB.Features.AchievementBadges
{
    public interface IAchievementBadgeProfileViewModelsFactory
    {
        IReadOnlyList<AchievementBadgeProfileViewModel> Create(AchievementBadgePlace place);

        IReadOnlyList<AchievementBadgeProfileViewModel> Create(AchievementBadgePlace place, FriendAlbum[] friendAlbums);
    }
}
