/*
 * View contract that either shows an unread-messages context or hides the indicator.
 */
using BB.Features.VipChat.Models;

namespace BB.Features.VipChat.Views
{
    public interface IVipChatUnreadMessagesComponent 
    {
        void SetUnreadMessages(UnreadMessagesContext context);
        void HideUnreadMessages();
    }
}
