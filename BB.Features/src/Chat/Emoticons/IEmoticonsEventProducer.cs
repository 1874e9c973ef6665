using System;

namespace BB.Features.Chat.Emoticons
{
    /// <summary>
    /// Raised with the id of an emoticon that has been added.
    /// </summary>
    public interface IEmoticonsEventProducer
    {
        event Action<int> Added;
    }
}
