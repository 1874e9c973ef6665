/*
 * Cancellable menu open button that also shows unread VIP chat messages.
 */
using BB.Controllers;
using BB.Features.VipChat.Views;

namespace BB.App.Panels.Side.Views
{
    public interface IOpenMenuPanelButtonView : IOpenPanelButtonView, ICancallable
    {
        IVipChatUnreadMessagesComponent UnreadMessagesComponent { get; }
    }
}
