/*
 * Turns two kinds of incoming messages from the messaging listener into friend notification models
 * and passes them to the friends event dispatcher. Start subscribes to the invitation-sent and
 * invitation-accepted message types and keeps the subscription handles, so that Stop, or a later
 * Start, can dispose them. Both messages share one DTO shape, and the sender data is copied into a
 * user info model. That model is marked as not a friend for an invite and as a friend for an
 * acceptance.
 */
using System;
using BB.Features.Bsn.Notifications.Models;
using BB.Features.SocialNetwork.Friends.Events;
using BB.Features.User.Avatar;
using BB.Features.User.Models;
using BB.MonosyneExt;

namespace BB.Features.Bsn.Notifications.Communication
{
    public class BsnNotificationsCommunicationService : IBsnNotificationsCommunicationService
    {
        private const string InvitationReceivedMessageType = "FRIEND_INVITATION_SENT";
        private const string InvitationAcceptedMessageType = "FRIEND_INVITATION_ACCEPTED";

        private readonly BB.IxtalorMessaging.IIxtalorMessagingListener _ixtalorMessagingListener;
        private readonly IBsnFriendsEventDispatcher _eventDispatcher;
        /// <summary>
        /// Null until the first Start; each Start disposes the old handles and replaces them with a
        /// fresh array.
        /// </summary>
        private IDisposable[] _subscriptions;

        public BsnNotificationsCommunicationService(BB.IxtalorMessaging.IIxtalorMessagingListener ixtalorMessagingListener, IBsnFriendsEventDispatcher eventDispatcher)
        {
            _ixtalorMessagingListener = ixtalorMessagingListener;
            _eventDispatcher = eventDispatcher;
        }

        public void Start()
        {
            // Disposing first means that calling Start twice leaves one pair of subscriptions
            // instead of two.
            DisposeSubscriptions();
            _subscriptions = new[]
            {
                _ixtalorMessagingListener.Subscribe(InvitationReceivedMessageType, (InvitationNotificationDto dto) =>
                {
                    OnNotificationReceived(ToInviteModel(dto));
                }),
                _ixtalorMessagingListener.Subscribe(InvitationAcceptedMessageType, (InvitationNotificationDto dto) =>
                {
                    OnNotificationReceived(ToFriendModel(dto));
                }),
            };
        }

        public void Stop()
        {
            DisposeSubscriptions();
        }

        private void DisposeSubscriptions()
        {
            _subscriptions.DisposeAll();
        }

        private void OnNotificationReceived(IBsnNotificationModel notification)
        {
            _eventDispatcher.DispatchNotificationEvent(notification);
        }

        /// <summary>
        /// accessLevel is cast straight to Privacy, so the integers in the message must match the
        /// enum values. The avatar goes through UserAvatarConverter and frameId is copied as is. A
        /// message without a sender throws a NullReferenceException here.
        /// </summary>
        private static BsnNotificationUserInfoModel ToUserInfoModel(InvitationNotificationDto dto, bool isFriend)
        {
            return new BsnNotificationUserInfoModel
            {
                FrameId = dto.sender.frameId,
                IsFriend = isFriend,
                Profile = new UserProfileModel
                {
                    Avatar = UserAvatarConverter.ToModel(dto.sender.avatar),
                    UserName = dto.sender.name,
                    UserId = dto.sender.userId,
                    Privacy = (Privacy)dto.sender.accessLevel
                }
            };
        }

        private static BsnInviteNotificationModel ToInviteModel(InvitationNotificationDto dto)
        {
            return new BsnInviteNotificationModel(ToUserInfoModel(dto, false));
        }

        private static BsnAcceptNotificationModel ToFriendModel(InvitationNotificationDto dto)
        {
            return new BsnAcceptNotificationModel(ToUserInfoModel(dto, true));
        }
    }
}
