/*
 * Wraps another chat messenger to rate-limit and clean outgoing messages; received and local
 * messages pass straight through. Sends are dropped during a cooldown. When the configured number
 * of recent sends all fall inside the rate window, the next send starts a cooldown and posts a
 * local notice instead. Otherwise the text is purified with unusable smileys removed, and only a
 * non-blank result is recorded and forwarded.
 */
using System;
using System.Collections.Generic;
using BB.Features.Chat.Converters;
using BB.Features.Chat.Dto;
using BB.Features.Communication.StaticData;
using Core.Events;

namespace BB.Features.Chat.Messenger
{
    internal class ChatMessengerFilterDecorator : IChatMessenger
    {
        private readonly IChatMessenger _underlyingMessenger;

        private readonly ChatConfig _config;
        private readonly ChatMessageBuilder _chatMessageBuilder;

        /// <summary>
        /// Times of recent forwarded sends, oldest first, trimmed to at most MessageRateLimit
        /// entries.
        /// </summary>
        private readonly List<DateTime> _messageTimestamps;
        /// <summary>
        /// Sends are refused until this time has passed; its default value lets the first sends
        /// through.
        /// </summary>
        DateTime _nextMessageTime;

        public ChatMessengerFilterDecorator(
            IChatMessenger messenger,
            ChatConfig config,
            ChatMessageBuilder chatMessageBuilder
        )
        {
            _underlyingMessenger = messenger;
            _config = config;
            _chatMessageBuilder = chatMessageBuilder;
            // One spare slot, because a time is added before the list is trimmed.
            _messageTimestamps = new List<DateTime>(config.MessageRateLimit + 1);
        }

        public HistoricalEventSource<MessageModel> MessageReceived => _underlyingMessenger.MessageReceived;

        public void SendMessage(string message)
        {
            if (_nextMessageTime < DateTime.Now)
            {
                // Cooldown triggers when the last MessageRateLimit sends and this one span at most
                // MessageRateTime. Example: limit 3, time 5s, sends at 0s, 2s, 4s mean a next
                // send before 5s starts the cooldown instead.
                if (_config.MessageRateLimit > 0
                    && _messageTimestamps.Count == _config.MessageRateLimit
                    && DateTime.Now - _messageTimestamps[0] <= _config.MessageRateTime)
                {
                    _nextMessageTime = DateTime.Now + _config.MessageCooldown;
                    // After the cooldown the window starts again, so a full MessageRateLimit of
                    // new sends is needed before it can trigger again.
                    _messageTimestamps.Clear();
                    ShowChatCooldownMessage();
                    return;
                }
            }
            else
            {
                return;
            }

            // No encoded text is needed for sending; smileys the user can't use are stripped.
            var purifiedMessage = _chatMessageBuilder.PurifyMessage(message, false, true);

            if (!string.IsNullOrWhiteSpace(purifiedMessage.Text))
            {
                // Only forwarded, non-blank messages count toward the rate.
                _messageTimestamps.Add(DateTime.Now);

                while (_messageTimestamps.Count > _config.MessageRateLimit)
                {
                    _messageTimestamps.RemoveAt(0);
                }

                _underlyingMessenger.SendMessage(purifiedMessage.Text);
            }
        }

        public void SendLocalMessage(ReceivedMessageDto messageDto)
        {
            _underlyingMessenger.SendLocalMessage(messageDto);
        }

        private void ShowChatCooldownMessage()
        {
            // The "-1" id matches MessageModelBuilder.SystemUserId; the cooldown is shown in whole
            // seconds, so 7.9 s shows as 7.
            var lastMessage = new ReceivedMessageDto
            {
                userid = "-1",
                username = LanguageManager.GetText(TextId.ErrorGeneral_Title),
                text = LanguageManager.GetText(TextId.ErrorGeneral_ChatSlowDown, ((int)_config.MessageCooldown.TotalSeconds).ToString()),
            };

            SendLocalMessage(lastMessage);
        }
    }
}
