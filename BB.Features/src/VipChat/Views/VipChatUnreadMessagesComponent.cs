using BB.Features.VipChat.Models;
using BB.MonosyneExt;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.VipChat.Views
{
    /// <summary>
    /// The unread badge of a VIP chat button (the side panel's menu button, the menu's chat entry):
    /// the badge's amount node shows the count while the chat reports unread messages and hides
    /// otherwise. The views build it from the badge's amount node and its text.
    /// </summary>
    public class VipChatUnreadMessagesComponent : IVipChatUnreadMessagesComponent
    {
        private readonly IControlComponentHolder _amount;
        private readonly AbstractTextRendererNode _amountText;

        public VipChatUnreadMessagesComponent(IControlComponentHolder amount, AbstractTextRendererNode amountText)
        {
            _amount = amount;
            _amountText = amountText;
        }

        public void SetUnreadMessages(UnreadMessagesContext context)
        {
            var count = context?.Count ?? 0;
            if (count > 0)
            {
                _amountText.SetText(count.ToString());
            }

            SetShown(count > 0);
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
