/*
 * Turns each friend-related action into a call of one shared Triggered event that carries an event
 * type and a user id. Notification models go out on a separate NotificationTriggered event. Both
 * events start with an empty delegate, so dispatching with no subscribers does nothing instead of
 * throwing.
 */
namespace BB.Features.SocialNetwork.Friends.Events
{
    using System;
    using BB.Features.Bsn.Notifications.Models;

    internal class BsnFriendsEventDispatcher : IBsnFriendsEventProducer, IBsnFriendsEventDispatcher
    {
        public event Action<BsnFriendsEventType, string> Triggered = delegate { };
        public event Action<IBsnNotificationModel> NotificationTriggered = delegate { };

        public void DispatchFriendAddedEvent(string userId)
        {
            Triggered(BsnFriendsEventType.Added, userId);
        }

        public void DispatchInvitationSentEvent(string userId)
        {
            Triggered(BsnFriendsEventType.InvitationSent, userId);
        }

        public void DispatchInvitationPendingEvent(string userId)
        {
            Triggered(BsnFriendsEventType.InvitationPending, userId);
        }

        public void DispatchUnfriendedEvent(string userId)
        {
            Triggered(BsnFriendsEventType.Unfriended, userId);
        }

        public void DispatchInvitationDeclinedEvent(string userId)
        {
            Triggered(BsnFriendsEventType.InvitationDeclined, userId);
        }

        /// <summary>
        /// The tutorial event has no user, so subscribers receive string.Empty as the id.
        /// </summary>
        public void DispatchTutorialFinishedEvent()
        {
            Triggered(BsnFriendsEventType.Tutorial, string.Empty);
        }

        public void DispatchNotificationEvent(IBsnNotificationModel model)
        {
            NotificationTriggered(model);
        }
    }
}
