using BB.Features.Teams.Chat.Models;

namespace BB.Features.Teams.Chat
{
    /// <summary>
    /// Provides methods to manage team chat history state
    /// </summary>
    public interface ITeamChatHistoryInfoProvider
    {
        /// <summary>
        /// Stores whether the chat has new messages that should be shown on chat open <= 24h ago.
        /// </summary>
        bool HasNewMessages { get; set; }

        TeamChatMessagesHistoryModel MessagesHistoryModel { get; set; }

        /// <summary>
        /// Whether any chat history is held.
        /// </summary>
        bool HasHistory { get; }

        /// <summary>
        /// Sorts the history messages by <see cref="TeamChatMessageModel.IsTransferMessageExists"/> <see cref="TeamChatMessageModel.Priority"/> → <see cref="TeamChatMessageModel.Timestamp"/> descending.
        /// </summary>
        /// <returns>Sorted messages.</returns>
        TeamChatMessageModel[] GetSortMessagesWithMessageNew();

        /// <summary>
        /// Whether the message with this id is stored as read.
        /// </summary>
        bool ContainsAsRead(string id);
    }
}
