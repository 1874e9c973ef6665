/*
 * Single shared instance, bubbled by the emoticons controller when a purchase request starts.
 */
using BB.Controllers;

namespace BB.Features.Chat.Events
{
    internal class StartChatLoadingEvent : IEvent
    {
        private StartChatLoadingEvent()
        {
        }


        public static readonly StartChatLoadingEvent Default = new StartChatLoadingEvent();
    }
}
