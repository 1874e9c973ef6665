/*
 * Turns pushed messaging events into chat events. It subscribes to wall message batches and to
 * member-added and member-removed notifications, converts each DTO through ITeamsDataConverter,
 * and raises MessageReceived or SystemMessageReceived. Subscriptions start in the constructor, so
 * events can arrive as soon as the service exists. The converter is captured by the handlers
 * rather than stored. Dispose releases the three subscriptions and clears the fields, so a second
 * call finds them null.
 */
using BB.Features.Teams.Chat.Converters;
using BB.Features.Teams.Chat.Models;
using BB.IxtalorMessaging;
using BB.MonosyneExt;
using Core.Events;
using BB.Features.Teams.Chat.Communication.Dtos;
using BB.Features.Teams.Common.Communication;

namespace BB.Features.Teams.Chat.Communication
{
    public class TeamChatMessagingService : ITeamChatMessagingService, System.IDisposable
    {
        /// <summary>
        /// Message type keys passed to the listener, each bound to its own DTO type below.
        /// </summary>
        private const string TeamChatReceivedMessageType = "wall.messages";
        private const string TeamChatJoinMemberMessageType = "wall.notifications.members.added";
        private const string TeamChatLeaveMemberMessageType = "wall.notifications.members.removed";

        public EventSource<TeamChatMessageModel[]> MessageReceived { get; }
        public EventSource<TeamChatSystemMessageModelBase> SystemMessageReceived { get; }
        
        private System.IDisposable _teamChatReceivedSubscription;
        private System.IDisposable _teamChatAddMemberMessageType;
        private System.IDisposable _teamChatRemoveMemberMessageType;

        public TeamChatMessagingService(ITeamsDataConverter teamsDataConverter, IIxtalorMessagingListener ixtalorMessagingListener)
        {
            MessageReceived = new EventSource<TeamChatMessageModel[]>();
            SystemMessageReceived = new EventSource<TeamChatSystemMessageModelBase>();
            _teamChatReceivedSubscription = ixtalorMessagingListener.Subscribe<TeamChatIncomingMessageDto>(
                TeamChatReceivedMessageType, dto => OnMessageReceived(teamsDataConverter.ToChatMessageModels(dto)));
            
            // Join and leave DTOs go through different converter overloads, but both feed the same
            // SystemMessageReceived event.
            _teamChatAddMemberMessageType  = ixtalorMessagingListener.Subscribe<TeamChatJoinMemberMessageDto>(
                TeamChatJoinMemberMessageType, dto => OnSystemMessageReceived(teamsDataConverter.ToTeamChatSystemMessageModel(dto)));
            
             _teamChatRemoveMemberMessageType  = ixtalorMessagingListener.Subscribe<TeamChatLeaveMemberMessageDto>(
                TeamChatLeaveMemberMessageType, dto => OnSystemMessageReceived(teamsDataConverter.ToTeamChatSystemMessageModel(dto)));
        }

        public void Dispose()
        {
            _teamChatReceivedSubscription.DisposeIfNotNull();
            _teamChatReceivedSubscription = null;
            
            _teamChatAddMemberMessageType.DisposeIfNotNull();
            _teamChatAddMemberMessageType = null;
            
            _teamChatRemoveMemberMessageType.DisposeIfNotNull();
            _teamChatRemoveMemberMessageType = null;
        }

        private void OnMessageReceived(TeamChatMessageModel[] models)
        {
            MessageReceived.Raise(models);
        }
        
        private void OnSystemMessageReceived(TeamChatSystemMessageModelBase model)
        {
            SystemMessageReceived.Raise(model);
        }
    }
}
