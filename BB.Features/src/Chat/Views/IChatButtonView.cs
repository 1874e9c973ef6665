using BB.Assets;

namespace BB.Features.Chat.Views
{
    /// <summary>
    /// The chat button view shown over a room; it opens the chat.
    /// </summary>
    public interface IChatButtonView : IContentView, IChatButton
    {
    }
}
