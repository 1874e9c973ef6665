/*
 * Exposes friends events to subscribers: Triggered passes an event type and a string, and
 * NotificationTriggered passes a notification model.
 */
using System;
using BB.Features.Bsn.Notifications.Models;

namespace BB.Features.SocialNetwork.Friends.Events
{
    public interface IBsnFriendsEventProducer
    {
        event Action<BsnFriendsEventType, string> Triggered;
        event Action<IBsnNotificationModel> NotificationTriggered;
    }
}
