using BB.Features.Chat.Models;

namespace BB.Features.Chat.Emoticons
{
    /// <summary>
    /// Checks emoticon availability and looks emoticons up.
    /// </summary>
    public interface IEmoticonsFacade
    {
        EmoticonState CanUseSmiley(SmileyModel smiley);
        bool TryGetSmiley(string smiley, out SmileyModel smileyModel);
        /// <summary>
        /// True when the assets needed for the emoticon are present.
        /// </summary>
        bool ResourcesAvailable(SmileyModel smiley);
    }
}
