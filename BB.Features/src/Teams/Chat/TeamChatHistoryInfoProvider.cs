/*
 * Holds the last fetched chat history and splits it into read and unread messages using the
 * per-channel unread counts. The controller stores the history here, asks for the ordered list
 * with a new-messages marker inserted, and checks ContainsAsRead for each message. HasNewMessages
 * tells whether a marker went in.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Teams.Chat.Models;
using BB.Utils;

namespace BB.Features.Teams.Chat {

    public class TeamChatHistoryInfoProvider : ITeamChatHistoryInfoProvider {

        /// <summary>
        /// Neither list is cleared here, so both grow with every SortMessages call and
        /// ContainsAsRead answers for all histories sorted so far.
        /// </summary>
        private readonly List<TeamChatMessageModel> _readMessages;
        private readonly List<TeamChatMessageModel> _unreadMessages;

        public TeamChatHistoryInfoProvider() {
            _readMessages = new List<TeamChatMessageModel>();
            _unreadMessages = new List<TeamChatMessageModel>();
        }

        public bool HasNewMessages { get; set; }

        public TeamChatMessagesHistoryModel MessagesHistoryModel { get; set; }

        public bool HasHistory => !MessagesHistoryModel.Messages.IsNullOrEmpty();

        public TeamChatMessageModel[] GetSortMessagesWithMessageNew() {
            SortMessages();
            var messages = MessagesHistoryModel.Messages.ToList();
            var amountUnreadMessages = GetAmountUnreadMessages();
            if (amountUnreadMessages > 0) {
                // Example: with 5 messages and 2 unread, the marker goes in at index 2, giving m0
                // m1 New m2 m3 m4, which reverses to m4 m3 m2 New m1 m0. A count above the list
                // length puts the marker at the end before the reversal.
                var indexInsert = amountUnreadMessages > messages.Count ? messages.Count : amountUnreadMessages;
                messages.Insert(indexInsert, new TeamChatMessageModel { MessageType = TeamChatMessageType.New });
                HasNewMessages = true;
            }
            messages.Reverse();
            return messages.ToArray();
        }

        public bool ContainsAsRead(string id) {
            return _readMessages.Any(x => x.MessageId == id);
        }

        private void SortMessages() {
            foreach (var type in MessagesHistoryModel.UnreadStats) {
                FoundUnreadMessages(type.Channel, type.UnreadCount);
            }

            foreach (var message in MessagesHistoryModel.Messages) {
                if (!_unreadMessages.Contains(message)) {
                    _readMessages.Add(message);
                }
            }
        }

        private void FoundUnreadMessages(TeamChatChannelType type, int amount) {
            var messages = MessagesHistoryModel.Messages.Where(x => x.Channel == type);
            // The first amount messages of that channel, in history order, are counted as unread.
            _unreadMessages.AddRange(messages.Take(amount));
        }

        private int GetAmountUnreadMessages() => MessagesHistoryModel.UnreadStats.Sum(x => x.UnreadCount);
    }

}
