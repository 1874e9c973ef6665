/*
 * Shows server-sent lobby banner messages as in-game notifications while the controller runs.
 * Starting attaches the notification manager's canvas and subscribes to one message type. Stopping
 * undoes this in reverse order, and disposing releases the manager.
 */
using BB.App.Map.Dto;
using BB.Controllers;
using BB.Features.InGameNotifications;
using BB.IxtalorMessaging;
using System;

namespace BB.App.Map
{
    internal class LobbyNotificationsController : ControllerBase
    {
        /// <summary>
        /// Only messages of this type are routed to OnLobbyNotificationReceived.
        /// </summary>
        private const string MessageType = "NOTIFICATION_CENTER_LOBBY_BANNER";

        private readonly IIxtalorMessagingListener _ixtalorMessagingListener;
        private readonly IInGameNotificationsManager _notificationsManager;
        private IDisposable _lobbyNotificationsSubscription;

        public LobbyNotificationsController(
            IIxtalorMessagingListener ixtalorMessagingListener,
            IInGameNotificationsManager notificationsManager)
        {
            _ixtalorMessagingListener = ixtalorMessagingListener;
            _notificationsManager = notificationsManager;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            Canvas.AddChild(_notificationsManager.Canvas);
            _lobbyNotificationsSubscription = _ixtalorMessagingListener.Subscribe<LobbyNotificationDto>(MessageType, OnLobbyNotificationReceived);
        }

        protected override void OnStop()
        {
            // The subscription field is set only in OnStart, so OnStop relies on OnStart having
            // run first.
            _lobbyNotificationsSubscription.Dispose();
            // Pending notifications are canceled before the manager's canvas is detached.
            _notificationsManager.CancelNotifications();
            Canvas.RemoveChild(_notificationsManager.Canvas);
        }

        protected override void OnDispose()
        {
            _notificationsManager.Dispose();
        }

        private void OnLobbyNotificationReceived(LobbyNotificationDto lobbyNotification)
        {
            // Each banner uses the message text, a fixed icon and a duration value of 3000.
            _notificationsManager.AddNotification(lobbyNotification.text, InGameNotificationIconInfo.CreateBlitzyHead(), 3000);
        }
    }
}
