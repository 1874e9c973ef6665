/*
 * Read-only social network settings: 27 boolean flags, two TimeSpan values and two change events,
 * with no setters, so every value comes from the implementing class. Most flags are phrased as
 * Is...Active, Enabled or Available. IsFacebookFeaturesDisabled and IsRallyFriendsDisabled are
 * phrased in the negative, so true there means the opposite of true elsewhere.
 */
using System;

namespace BB.Features.Bsn
{
    public interface IBingoSocialNetworkSettings
    {
        event Action NotificationsFeatureUpdated;

        event Action MajorFeatureUpdated;

        TimeSpan CheckUpdateOnlineFriendsCountdown { get; }

        bool IsExtendedFirstTimeUserExperienceFlowAvailable { get; }

        bool IsFirstTimeUserExperienceFlowAvailable { get; }

        bool IsSyncRequired { get; }

        bool IsProfileFeatureActive { get; }

        bool IsRelationsFeatureActive { get; }

        bool IsNotificationsFeatureActive { get; }

        bool IsSocialInteractionFeatureActive { get; }

        bool IsOnlyInternalFriendsFeatureActive { get; }

        bool IsBingoPointsFeatureActive { get; }

        bool IsFriendCenterTutorialAvailable { get; }

        bool IsUserNewToFriendCenter { get; }

        bool IsFriendsCenterButtonWithLabelNew { get; }

        bool IsChatTutorialAvailable { get; }

        bool IsSearchFriendsTutorialAvailable { get; }

        bool IsConsentPhaseActive { get; }

        bool IsFacebookFeaturesDisabled { get; }

        bool IsNewFriendsCenterFeatureEnabled { get; }

        bool IsSendGiftsOnlyFeatureEnabled { get; }

        bool IsSyncFriendsPhaseEnabled { get; }

        bool IsNewFriendCenterTutorialAvailable { get; }

        bool IsNewFriendCenterExistingUserTutorialAvailable { get; }

        /// <summary>
        /// This is declared as its own getter beside IsSyncFriendsPhaseEnabled and
        /// IsSyncFacebookFriendsFeatureActive; nothing here derives it from them.
        /// </summary>
        bool IsAnyFriendsSyncPhaseEnabled { get; }

        bool IsSyncFacebookFriendsFeatureActive { get; }

        bool IsRallyFriendsDisabled { get; }

        bool IsNfcMapTutorialAvailable { get; }

        TimeSpan RoomCooldownOnFriendRequest { get; }

        bool IsNfcPlayingFriendsEnabled { get; }

        bool IsNfcOnlineFriendsEnabled { get; }
    }
}
