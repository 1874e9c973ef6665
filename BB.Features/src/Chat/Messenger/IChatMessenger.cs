using Core.Events;

namespace BB.Features.Chat.Messenger
{
    using BB.Features.Chat.Dto;

    /// <summary>
    /// Sends and receives chat messages.
    /// </summary>
    public interface IChatMessenger
    {
        /// <summary>
        /// Historical source, so late subscribers also get earlier messages.
        /// </summary>
        HistoricalEventSource<MessageModel> MessageReceived { get; }
        void SendMessage(string message);
        /// <summary>
        /// Adds a message to the local chat without sending it to the server.
        /// </summary>
        void SendLocalMessage(ReceivedMessageDto messageDto);
    }
}
