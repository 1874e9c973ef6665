/*
 * Supplies fixed asset paths for the chat screen elements in two interchangeable sets that
 * implement the same interface. Both sets point into one folder and differ only in the file name
 * suffix. Whichever instance is given to the views factory therefore decides which variant of
 * every chat element gets built. Neither class holds state, and each method returns the same
 * literal on every call.
 */
using BB.Features.Chat.Views;

namespace BB.Features.Chat.Views
{
    /// <summary>
    /// Path set whose file names end in _mobile. Each method mirrors the matching one in
    /// NotMobileChatPathsProvider, so a new interface method needs an entry in both classes with
    /// the same base name and the matching suffix.
    /// </summary>
    internal class MobileChatPathsProvider : IChatPathsProvider
    {
        public string GetChatViewPath()
        {
            return "external/features/chat/chat/chat_mobile.object";
        }

        public string GetEmoticonsPanelViewPath()
        {
            return "external/features/chat/chat/scroll_smile_mobile.object";
        }

        public string GetEmoticonsPlaceholderPath()
        {
            return "external/features/chat/chat/smileys_placeholder_mobile.object";
        }

        public string GetEmoticonTooltipPath()
        {
            return "external/features/chat/chat/tooltip_mobile.object";
        }

        public string GetMessagesPanelViewPath()
        {
            return "external/features/chat/chat/scroll_message_mobile.object";
        }

        public string GetUserMedalsPath()
        {
            return "external/features/chat/chat/medals_mobile.object";
        }

        public string GetMessageMenuPath()
        {
            return "external/features/chat/chat/menu_mobile.object";
        }

        public string GetChatSettingsViewPath()
        {
            return "external/features/chat/chat/chat_settings_mobile.object";
        }
    }

    /// <summary>
    /// Counterpart set ending in _notmobile. Keep its methods and base names in step with
    /// MobileChatPathsProvider so the two stay swappable without the views factory noticing.
    /// </summary>
    internal class NotMobileChatPathsProvider : IChatPathsProvider
    {
        public string GetChatViewPath()
        {
            return "external/features/chat/chat/chat_notmobile.object";
        }

        public string GetEmoticonsPanelViewPath()
        {
            return "external/features/chat/chat/scroll_smile_notmobile.object";
        }

        public string GetEmoticonsPlaceholderPath()
        {
            return "external/features/chat/chat/smileys_placeholder_notmobile.object";
        }

        public string GetEmoticonTooltipPath()
        {
            return "external/features/chat/chat/tooltip_notmobile.object";
        }

        public string GetMessagesPanelViewPath()
        {
            return "external/features/chat/chat/scroll_message_notmobile.object";
        }

        public string GetUserMedalsPath()
        {
            return "external/features/chat/chat/medals_notmobile.object";
        }

        public string GetMessageMenuPath()
        {
            return "external/features/chat/chat/menu_notmobile.object";
        }

        public string GetChatSettingsViewPath()
        {
            return "external/features/chat/chat/chat_settings_notmobile.object";
        }
    }
}
