using BB.Features.Chat.Models;
using Monosyne.Scene.V3;

namespace BB.Features.Chat.Emoticons
{
    /// <summary>
    /// Loads animated emoticons; Load comes before any lookup.
    /// </summary>
    public interface IEmoticonsProvider
    {
        void Load();

        bool ContainsAnimatedEmoticon(int id);

        /// <summary>
        /// The lookup takes a string id, while ContainsAnimatedEmoticon takes an int.
        /// </summary>
        AbstractNode GetAnimatedEmoticon(string id);
    }
}
