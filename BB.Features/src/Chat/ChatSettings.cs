/*
 * Exposes four persisted chat settings, each fetched from the user settings provider or created
 * with a default. Chat, emoticons and notifications default to true, and font size defaults to
 * Middle.
 */
using System;
using BB.Features.Chat.Settings;
using BB.Features.Settings;

namespace BB.Features.Chat
{
    public class ChatSettings
    {
        public readonly SettingProperty<Boolean> ChatEnabled;
        public readonly SettingProperty<Boolean> EmoticonsEnabled;
        public readonly SettingProperty<Boolean> NotificationsEnabled;
        public readonly SettingProperty<ChatFontSize> FontSize;

        /// <summary>
        /// The keys are passed as strings, so renaming one presumably starts a fresh setting at its
        /// default.
        /// </summary>
        public ChatSettings(UserSettingsProvider provider)
        {
            ChatEnabled = provider.GetOrCreateProperty("ChatEnabled", true);
            EmoticonsEnabled = provider.GetOrCreateProperty("EmoticonsEnabled", true);
            NotificationsEnabled = provider.GetOrCreateProperty("NotificationsEnabled", true);

            FontSize = provider.GetOrCreateProperty("FontSize", ChatFontSize.Middle);
        }
    }
}
