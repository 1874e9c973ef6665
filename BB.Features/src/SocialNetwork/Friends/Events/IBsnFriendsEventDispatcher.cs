/*
 * Raises friends events. There is one method for each relation change, each taking the affected
 * user id, plus a notification event that carries a model and a tutorial-finished event with no
 * arguments.
 */
using BB.Features.Bsn.Notifications.Models;

namespace BB.Features.SocialNetwork.Friends.Events
{
    public interface IBsnFriendsEventDispatcher
    {
        void DispatchFriendAddedEvent(string userId);
        void DispatchInvitationSentEvent(string userId);
        void DispatchInvitationPendingEvent(string userId);
        void DispatchUnfriendedEvent(string userId);
        void DispatchInvitationDeclinedEvent(string userId);
        void DispatchNotificationEvent(IBsnNotificationModel model);
        void DispatchTutorialFinishedEvent();
    }
}
