/*
 * Keeps a counter of open requests to hide invite notifications, and forwards changes of the
 * notifications feature flag to the shared notification service.
 */
using System;
using BB.Features.InGameNotifications;
using Monosyne.Utils;

namespace BB.Features.Bsn.Notifications
{
    public class BsnNotificationsStateHolder : IBsnNotificationsStateHolder
    {
        readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        readonly INotificationService _notificationService;

        /// <summary>
        /// Number of undisposed SkipInviteNotifications scopes; invite notifications show only
        /// while it is zero.
        /// </summary>
        int _lockInviteCount;

        public BsnNotificationsStateHolder(IBingoSocialNetworkSettings bingoSocialNetworkSettings, INotificationService notificationService)
        {
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _notificationService = notificationService;

            _bingoSocialNetworkSettings.NotificationsFeatureUpdated += OnNotificationsFeatureUpdated;
        }
        
        public bool IsInviteNotificationsActive => _lockInviteCount == 0;

        /// <summary>
        /// Scopes nest: with two open scopes the count is 2, and disposing one leaves 1, so invites
        /// stay hidden until the last scope is disposed.
        /// </summary>
        public IDisposable SkipInviteNotifications()
        {
            _lockInviteCount++;

            return new DisposableSource(() =>
            {
                _lockInviteCount--;
            });
        }

        /// <summary>
        /// Enabling turns notifications on with no type argument, while disabling turns off only
        /// the Bsn type.
        /// </summary>
        private void OnNotificationsFeatureUpdated()
        {
            if (_bingoSocialNetworkSettings.IsNotificationsFeatureActive)
            {
                _notificationService.TurnOnNotifications();
            }
            else
            {
                _notificationService.TurnOffNotifications(NotificationType.Bsn);
            }
        }
    }
}
