/*
 * Shows the chat view directly inside the widget container, with no open button. Show adds and
 * shows it, Hide removes and hides it, and Dispose removes and disposes it. Create must run first,
 * because it stores the container and builds the chat. ChatButton always returns
 * ChatButtonView.Empty, and CanNotify is always false.
 */
using BB.Assets;
using BB.Features.Chat.Views;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;

namespace BB.Features.Chat.Behaviors
{
    internal class DefaultChatShowingBehavior : IChatShowingBehavior, IDisposable
    {
        private readonly IChatViewsFactory _chatViewsFactory;

        private ContainerNode _container;

        public IChatView Chat { get; private set; }
        public IChatButton ChatButton => ChatButtonView.Empty;
        public bool CanNotify => false;

        public DefaultChatShowingBehavior(IChatViewsFactory chatViewsFactory)
        {
            _chatViewsFactory = chatViewsFactory;
        }

        public void Create(ContainerNode chatCanvas, ContainerNode widgetContainerNode)
        {
            _container = widgetContainerNode;
            Chat = _chatViewsFactory.CreateChatView();
        }

        public void Show()
        {
            _container.AddChild(Chat);
            Chat.Show();
        }

        public void Hide()
        {
            _container.RemoveChild(Chat, ComponentRemoveMode.KeepProperties);
            Chat.Hide();
        }

        public void Dispose()
        {
            _container.RemoveChild(Chat, ComponentRemoveMode.KeepProperties);
            Chat.Dispose();
        }
    }
}
