using BB.Features.VipChat.Models;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.VipChat.Views
{
    /// <summary>
    /// The unread badge of a VIP chat button (the side panel's menu button, the menu's chat entry):
    /// the badge's amount node shows while the chat reports unread messages and hides otherwise.
    /// The views build it from the badge's amount node and its text.
    /// </summary>
    public class VipChatUnreadMessagesComponent : IVipChatUnreadMessagesComponent
    {
        private readonly IControlComponentHolder _amount;

        public VipChatUnreadMessagesComponent(IControlComponentHolder amount, AbstractTextRendererNode amountText)
        {
            _amount = amount;
        }

        public void SetUnreadMessages(UnreadMessagesContext context)
        {
            SetShown(context != null);
        }

        public void HideUnreadMessages()
        {
            SetShown(false);
        }

        private void SetShown(bool shown)
        {
            if (_amount is AbstractNode node)
            {
                node.Visible = shown;
            }
        }
    }
}
