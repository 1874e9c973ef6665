/*
 * Registers each of the three chat tabs with TabConfiguration(true). These are the same keys that
 * ChatPanelController.GetControllerBuilder accepts.
 */
using BB.Controllers.MultiTab;
using BB.Features.Chat.Settings;

namespace BB.Features.Chat
{
    internal class ChatTabConfigurationProvider : TabConfigrationsProviderBase<ChatTabs>
    {
        public ChatTabConfigurationProvider()
        {
            AddConfiguration(ChatTabs.Chat, new TabConfiguration(true));
            AddConfiguration(ChatTabs.Emoticons, new TabConfiguration(true));
            AddConfiguration(ChatTabs.Settings, new TabConfiguration(true));
        }
    }
}
