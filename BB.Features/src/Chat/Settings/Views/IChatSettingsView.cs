using System;
using BB.Assets;
using BB.Features.Chat.Views;
using ContentSystem.Scenes;

namespace BB.Features.Chat.Settings.Views
{
    /// <summary>
    /// Chat settings tab view.
    /// </summary>
    public interface IChatSettingsView : IContentView, IDisposableOwner
    {
        event Action<bool>         EnabledChanged;
        event Action<bool>         EmoticonsChanged;
        event Action<bool>         NotificationChanged;
        event Action<ChatFontSize> FontSizeChanged;
        
        event Action BlockListClicked;
        
        /// <summary>
        /// Sets the initial values without raising the change events.
        /// </summary>
        void WithData(bool chatEnabled, bool emoticonsEnabled, bool notificationsEnabled, ChatFontSize fontSize);
        void WithSounds(IChatSounds chatSounds);
    }
}
