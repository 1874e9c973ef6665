using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Chat.Views;
using ContentSystem.Scenes;

namespace BB.Features.Chat.Emoticons.Views
{
    /// <summary>
    /// Panel listing emoticons; it raises use and purchase requests.
    /// </summary>
    public interface IEmoticonsPanelView : IContentView, IDisposableOwner
    {
        event Action<EmoticonViewModel> EmoticonClicked;
        /// <summary>
        /// Raised for an emoticon that has to be bought before it can be used.
        /// </summary>
        event Action<EmoticonViewModel> BuyEmoticon;
        
        /// <summary>
        /// Fluent setup; each call returns the same panel.
        /// </summary>
        IEmoticonsPanelView WithEmoticons(IEnumerable<EmoticonViewModel> emoticons);
        IEmoticonsPanelView WithSounds(IChatSounds chatSounds);
    }
}
