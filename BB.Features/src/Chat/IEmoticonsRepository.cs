using System.Collections.Generic;
using BB.Features.Chat.Models;

namespace BB.Features.Chat
{
    /// <summary>
    /// Looks up emoticons by their text code.
    /// </summary>
    public interface IEmoticonsRepository
    {
        IEnumerable<SmileyModel> List();
        /// <summary>
        /// Returns false when the code is unknown.
        /// </summary>
        bool TryGet(string smiley, out SmileyModel smileyModel);
    }
}
