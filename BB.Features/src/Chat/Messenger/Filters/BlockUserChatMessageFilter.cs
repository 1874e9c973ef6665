/*
 * Drops a received message when the moderation facade reports its sender id as blocked; a true
 * result discards the message.
 */
using BB.Features.Chat.Dto;
using BB.Features.Chat.Moderation;

namespace BB.Features.Chat.Messenger.Filters
{
    internal class BlockUserChatMessageFilter : IChatMessageFilter
    {
        private readonly IModerationFacade _moderationFacade;

        public BlockUserChatMessageFilter(IModerationFacade moderationFacade)
        {
            _moderationFacade = moderationFacade;
        }

        public bool FilterMessage(ReceivedMessageDto messageDto)
        {
            return _moderationFacade.IsBlocked(messageDto.userid);
        }
    }
}
