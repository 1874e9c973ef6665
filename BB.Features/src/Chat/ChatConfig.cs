/*
 * Holds default chat settings as mutable public fields: a message rate limit over a time window, a
 * cooldown, a threshold, an emoticon cap and a font file name.
 */
using System;

namespace BB.Features.Chat
{
    public class ChatConfig
    {
        public int MessageRateLimit = 5;
        public TimeSpan MessageRateTime = TimeSpan.FromSeconds(3);

        public TimeSpan MessageCooldown = TimeSpan.FromSeconds(10);
        public int MessageChatThreshold = 30;

        public int EmoticonLimit = 5;

        public string FontName = "AvenirLTStd-Black.ttf";
    }
}
