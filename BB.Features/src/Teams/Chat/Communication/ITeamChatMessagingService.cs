/*
 * Exposes two event sources: one carries received chat messages as arrays, the other carries
 * single system messages.
 */
using Core.Events;
using BB.Features.Teams.Chat.Models;

namespace BB.Features.Teams.Chat.Communication
{
    public interface ITeamChatMessagingService
    {
        EventSource<TeamChatMessageModel[]> MessageReceived { get; }
        EventSource<TeamChatSystemMessageModelBase> SystemMessageReceived { get; }
    }
}
