using BB.Features.Chat.Dto;

namespace BB.Features.Chat.Messenger
{
    /// <summary>
    /// Decides whether a received message is filtered.
    /// </summary>
    public interface IChatMessageFilter
    {
        bool FilterMessage(ReceivedMessageDto messageDto);
    }
}
