using BB.Controllers;
using BB.Features.VipChat.Models;
using BB.Features.VipChat.Views;

namespace BB.Features.VipChat.Infrastructure
{
    /// <summary>
    /// Shows the VIP chat's unread messages on the component it is given, and follows their
    /// changes while it runs; the side and menu panels create it while the chat is available.
    /// </summary>
    public class VipChatMessagesIndicationController : ControllerBase
    {
        public class Parameters
        {
            public readonly IVipChatUnreadMessagesComponent UnreadMessagesComponent;

            public Parameters(IVipChatUnreadMessagesComponent unreadMessagesComponent)
            {
                UnreadMessagesComponent = unreadMessagesComponent;
            }
        }

        private readonly IVipChatUnreadMessagesComponent _component;
        private readonly IVipChatService _vipChatService;

        public VipChatMessagesIndicationController(Parameters parameters, IVipChatService vipChatService)
        {
            _component = parameters.UnreadMessagesComponent;
            _vipChatService = vipChatService;
        }

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _vipChatService.UnreadMessagesChanged += OnUnreadMessagesChanged;
            OnUnreadMessagesChanged(_vipChatService.UnreadMessages);
        }

        protected override void OnStop()
        {
            _vipChatService.UnreadMessagesChanged -= OnUnreadMessagesChanged;
            _component.HideUnreadMessages();
        }

        protected override void OnDispose()
        {
        }

        private void OnUnreadMessagesChanged(UnreadMessagesContext context)
        {
            _component.SetUnreadMessages(context);
        }
    }
}
