/*
 * Supplies fixed asset locations for the friend-sync popups and their items. As a checkpoint
 * provider, it reports LobbyLoaded as its checkpoint. GetBundleIds lists the consent and sync
 * bundle folders. Each popup or view getter returns a full literal object path, and none of them
 * builds on the bundle constants. Changing a constant therefore does not move any object path, and
 * each must be edited separately.
 */
using System.Collections.Generic;

using BB.Features.Resources.Dynamic;

namespace BB.Features.Bsn.SyncFbFriends.Infrastructure
{
    public class SyncFbFriendsPathProvider : ISyncFbFriendsPathProvider, ICheckpointAssetsPathProvider
    {
        public PackageAttributes.Checkpoints Checkpoint => PackageAttributes.Checkpoints.LobbyLoaded;

        private const string ConsentBundlePath = "dynamic/features/friend_center/sync_popup";

        private const string SyncBundlePath = "dynamic/features/friend_center/sync_friends";

        private const string NfcSyncBundlePath = "dynamic/features/friend_center/friends_center";

        /// <summary>
        /// Returns only the consent and sync bundle folders, in that order.
        /// </summary>
        public IEnumerable<string> GetBundleIds()
        {
            return new[] {ConsentBundlePath, SyncBundlePath};
        }

        public string GetConsentPopupPath()
        {
            return "dynamic/features/friend_center/sync_popup/popup_bring_my_friends.object";
        }

        /// <summary>
        /// Same folder as GetConsentPopupPath, but a different popup object.
        /// </summary>
        public string GetConsentPopupWithTimer()
        {
            return "dynamic/features/friend_center/sync_popup/popup_keep_my_friends.object";
        }

        public string GetSyncFriendsPopupPath()
        {
            return "dynamic/features/friend_center/sync_friends/sync_friends.object";
        }

        /// <summary>
        /// This object and the template below sit under the friends_center folder, not the
        /// sync_friends one.
        /// </summary>
        public string GetNfcSyncFriendsPopupPath()
        {
            return "dynamic/features/friend_center/friends_center/new_sync_friends.object";
        }

        public string GetSyncFriendUserViewPath()
        {
            return "dynamic/features/friend_center/sync_friends/friend_item.object";
        }

        public string GetSyncFriendTemplatePath()
        {
            return "dynamic/features/friend_center/friends_center/rally_friend_template.object";
        }
    }
}
