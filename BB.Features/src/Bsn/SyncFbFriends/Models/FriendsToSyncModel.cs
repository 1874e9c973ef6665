/*
 * Result of a friend-sync query: a cooldown flag and the friends array, both stored exactly as
 * passed.
 */
using BB.Features.User.Avatar.Models;
using BB.Features.User.Models;

namespace BB.Features.Bsn.SyncFbFriends.Models
{
    public class FriendsToSyncModel
    {
        public readonly bool IsCooldownActive;

        public readonly SyncUserModel[] Friends;

        public FriendsToSyncModel(bool cooldown, SyncUserModel[] friends)
        {
            IsCooldownActive = cooldown;
            // The array is kept by reference, so later changes to it show through this model.
            Friends = friends;
        }
    }
}
