/*
 * Marks a received message for discarding when its text is null, empty or whitespace.
 */
using BB.Features.Chat.Dto;

namespace BB.Features.Chat.Messenger.Filters
{
    internal class EmptyChatMessageFilter : IChatMessageFilter
    {
        public bool FilterMessage(ReceivedMessageDto messageDto)
        {
            return string.IsNullOrWhiteSpace(messageDto.text);
        }
    }
}
