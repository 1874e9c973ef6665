/*
 * Supplies asset paths for the slide-out friend notifications. It reports one bundle for the
 * SlideoutNotification checkpoint and gives one view path per notification kind, each built by
 * appending a file name to that bundle prefix.
 */
using System.Collections.Generic;
using BB.Features.Resources.Dynamic;
using PackageAttributes;

namespace BB.Features.Bsn.Notifications.Infrastructure
{
    public class BsnNotificationsPathResolver : IBsnNotificationsPathResolver, ICheckpointAssetsPathProvider
    {
        private const string BundlePath = "dynamic/features/friend_center/slideout_notification";

        public Checkpoints Checkpoint => Checkpoints.SlideoutNotification;

        /// <summary>
        /// Always exactly one bundle id, and all four view paths below live inside it.
        /// </summary>
        public IEnumerable<string> GetBundleIds()
        {
            yield return BundlePath;
        }

        public string GetAcceptNotificationViewPath()
        {
            return BundlePath + "/accept_notification.object";
        }

        public string GetInviteNotificationViewPath()
        {
            return BundlePath + "/request_notification.object";
        }

        public string GetConsentNotificationViewPath()
        {
            return BundlePath + "/all_friends_notification.object";
        }

        public string GetSyncFriendsNotificationViewPath()
        {
            return BundlePath + "/sync_friends_notification.object";
        }
    }
}
