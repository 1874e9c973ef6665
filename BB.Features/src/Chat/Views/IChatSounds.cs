using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Chat.Views
{
    /// <summary>
    /// Sounds played by the chat.
    /// </summary>
    public interface IChatSounds : IContentView, IDisposableOwner
    {
        void ClickSound();
        void BuySound();
    }
}
