/*
 * Links chat to the messaging channel under the CHAT_MESSAGE command. Outgoing text is sent as a
 * SendMessageDto. Incoming payloads go through the filters, are built into MessageModels and are
 * raised on a historical event source. Local messages take the same receive path without sending
 * anything through the messenger.
 */
using System;
using System.Collections.Generic;
using BB.Features.Chat.Dto;
using BB.Messaging;
using Core.Events;
using XLog;

namespace BB.Features.Chat.Messenger
{
    internal class ChatMessenger : IChatMessenger, IDisposable
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("ChatMessenger");

        private const string ChatMessageCommand = "CHAT_MESSAGE";

        private readonly IMessenger _messenger;
        private readonly MessageModelBuilder _messageModelBuilder;
        private readonly IEnumerable<IChatMessageFilter> _filters;
        private readonly IDisposable _subscription;

        public ChatMessenger(
            IMessagingService messagingService,
            MessageModelBuilder messageModelBuilder,
            IEnumerable<IChatMessageFilter> filters
        )
        {
            _messenger = messagingService.Messenger;
            _messageModelBuilder = messageModelBuilder;
            _filters = filters;

            // Created before subscribing, so any delivery has an event source to raise on.
            MessageReceived = new HistoricalEventSource<MessageModel>();

            _subscription = _messenger.Subscribe<ReceivedMessageDto>(OnMessageReceived, ChatMessageCommand);
        }

        private void OnMessageReceived(Message<ReceivedMessageDto> message)
        {
            Log.Trace("Message received");

            var messageDto = message.Payload;
            // True means the message is kept; the first filter that returns true drops it, and the
            // filters after it are not asked.
            var filterChatMessage = true;

            foreach (var filter in _filters)
            {
                if (filter.FilterMessage(messageDto))
                {
                    filterChatMessage = false;
                    break;
                }
            }

            if (filterChatMessage)
            {
                var model = _messageModelBuilder.BuildModel(messageDto);
                if (!string.IsNullOrWhiteSpace(model.Message))
                {
                    MessageReceived.Raise(model); //Raising event for listeners only if meaningful content left after pure-fying the message
                }
            }
        }

        public HistoricalEventSource<MessageModel> MessageReceived { get; }

        public void SendMessage(string message)
        {
            _messenger.Send(ChatMessageCommand, new SendMessageDto(message));
        }

        /// <summary>
        /// Runs the dto through the same filters and model building as received messages.
        /// </summary>
        public void SendLocalMessage(ReceivedMessageDto messageDto)
        {
            OnMessageReceived(new Message<ReceivedMessageDto>(ChatMessageCommand, messageDto));
        }

        public void Dispose()
        {
            _subscription.Dispose();
            // The subscription is ended first, so no handler raises on the disposed source.
            MessageReceived.Dispose();
        }
    }
}
