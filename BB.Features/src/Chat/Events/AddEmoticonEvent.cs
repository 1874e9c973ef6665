/*
 * Chat event holding an emoticon code in square brackets: smile becomes [smile].
 */
using BB.Controllers;

namespace BB.Features.Chat.Events
{
    internal class AddEmoticonEvent : IEvent
    {
        public readonly string Emoticon;

        
        public AddEmoticonEvent(string emoticon)
        {
            Emoticon = "[" + emoticon + "]";
        }
    }
}
