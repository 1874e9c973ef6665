/*
 * Two shared instances signal chat open and close; the private constructor makes listeners compare
 * them by reference.
 */
using BB.Controllers;

namespace BB.Features.Chat.Events
{
    public class ChatEvent : IEvent
    {
        private ChatEvent()
        {
        }

        public static readonly ChatEvent Open = new ChatEvent();
        public static readonly ChatEvent Close = new ChatEvent();
    }
}
