/*
 * Single shared instance, bubbled when the purchase loading scope ends.
 */
using BB.Controllers;

namespace BB.Features.Chat.Events
{
    internal class StopChatLoadingEvent : IEvent
    {
        private StopChatLoadingEvent()
        {
        }


        public static readonly StopChatLoadingEvent Default = new StopChatLoadingEvent();
    }
}
