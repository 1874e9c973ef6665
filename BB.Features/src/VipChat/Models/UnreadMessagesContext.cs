namespace BB.Features.VipChat.Models
{
    /// <summary>
    /// The unread messages state of the VIP chat, handed to the views that show it.
    /// </summary>
    public class UnreadMessagesContext
    {
        public readonly int Count;

        public UnreadMessagesContext(int count)
        {
            Count = count;
        }
    }
}
