/*
 * Sync state from the server, with the timer expiry already turned into an absolute time. Sync is
 * offered only when there is no consent and at least one friend. The timer counts as active until
 * Time.Now passes ExpirationTime.
 */
namespace BB.Features.SocialNetwork.Friends.Models
{
    using System;

    public class FriendsCenterSyncInfoModel
    {
        public readonly bool HasConsent;
        public readonly bool HasTimer;
        public readonly DateTime ExpirationTime;
        public readonly int FriendsCount;

        public FriendsCenterSyncInfoModel(bool hasConsent, bool hasTimer, DateTime expirationTime, int friendsCount)
        {
            HasConsent = hasConsent;
            HasTimer = hasTimer;
            ExpirationTime = expirationTime;
            FriendsCount = friendsCount;
        }

        public bool IsTimerActive => HasTimer && ExpirationTime > Time.Now;
        public bool IsSyncAvailable => !HasConsent && FriendsCount > 0;
    }
}
