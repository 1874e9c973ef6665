namespace BB.Features.Chat.Emoticons
{
    /// <summary>
    /// Gives an emoticon by id.
    /// </summary>
    public interface IEmoticonsEventDispatcher
    {
        void Give(int id);
    }
}
