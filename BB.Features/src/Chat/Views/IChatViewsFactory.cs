/*
 * Declares a factory for the chat's views: the chat window, its emoticon and message panels, and
 * the settings view. Each method returns one view, and the interface leaves to the implementer how
 * each is built and whether it is new on every call.
 */
using BB.Features.Chat.Emoticons.Views;
using BB.Features.Chat.Messages.Views;
using BB.Features.Chat.Moderation.Views;
using BB.Features.Chat.Settings.Views;

namespace BB.Features.Chat.Views
{
    /// <summary>
    /// Creates the chat views.
    /// </summary>
    public interface IChatViewsFactory
    {
        IChatView              CreateChatView();
        IEmoticonsPanelView    CreateEmoticonsPanelView();
        /// <summary>
        /// These return concrete types instead of interfaces.
        /// </summary>
        EmoticonsPlaceholder   CreateEmoticonsPlaceholder();
        EmoticonTooltip        CreateEmoticonTooltip();
        IMessagesPanelView     CreateMessagesPanelView();
        UserMedals             CreateUserMedals();
        MessageMenu            CreateMessageMenu();
        IChatSettingsView      CreateChatSettingsView();
    }
}
