/*
 * Shows the chat on demand. A button in the widget container opens it by moving a full-screen,
 * touch-catching node that holds the chat onto the chat canvas, and closing reverses those steps.
 * Create must run before Show, Hide, OpenChat, CloseChat or Dispose, because it builds the views,
 * wires their events and sets up the cancel action. While the chat is open, that cancel action is
 * registered with the navigation stack, so cancelling through the stack closes the chat.
 * _canNotify is the shared open/closed flag, and subclasses supply the chat position, the touch
 * handling and the open/close hooks.
 */
using BB.Assets;
using BB.Controllers;
using BB.MonosyneExt;
using BB.Features.Chat.Views;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Components;
using Monosyne.Events;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;

namespace BB.Features.Chat.Behaviors
{
    internal abstract class ChatShowingBehaviorBase : IChatShowingBehavior, IDisposable
    {
        private readonly IUiFactory _uiFactory;
        private readonly NavigationStack _navigationStack;
        private readonly IChatViewsFactory _chatViewsFactory;

        private IChatButtonView _chatButtonView;
        private ActionCancellable _cancelChatAction;
        private ContainerNode _chatCanvas;
        private ContainerNode _container;
        private WidgetNode _touchHolderNode;
        /// <summary>
        /// True while the chat is closed (after Create, CloseChat or Hide) and false while it is
        /// open; Hide reads it to tell whether it must call OnCloseChat.
        /// </summary>
        private bool _canNotify;

        public IChatView Chat { get; private set; }
        public IChatButton ChatButton => _chatButtonView;
        public bool CanNotify => _canNotify;

        protected ChatShowingBehaviorBase(IUiFactory uiFactory,
            NavigationStack navigationStack,
            IChatViewsFactory chatViewsFactory)
        {
            _uiFactory = uiFactory;
            _navigationStack = navigationStack;
            _chatViewsFactory = chatViewsFactory;
        }

        public void Create(ContainerNode chatCanvas, ContainerNode widgetContainerNode)
        {
            var game = widgetContainerNode.Game;
            _chatCanvas = chatCanvas;
            _container = widgetContainerNode;

            // The holder's touchable area is the whole current projection, so while it sits on the
            // canvas, touches anywhere on screen reach OnTouchEvent, not only touches on the chat.
            _touchHolderNode = new WidgetNode(game);
            var currentProjection = game.GetCurrentProjection();
            _touchHolderNode.TouchableArea = RectangleF.ToRectangle(currentProjection);
            _touchHolderNode.TouchEvent += OnTouchEvent;

            Chat = _chatViewsFactory.CreateChatView();
            _chatButtonView = _uiFactory.Create<IChatButtonView>();

            Chat.Content.TransformModel.Position = GetChatPosition(chatCanvas, widgetContainerNode);

            Chat.CloseClicked += CloseChat;
            _chatButtonView.OpenChat += OpenChat;

            _touchHolderNode.AddChild(Chat);

            // The action closes the chat and reports Canceled; it is registered only between
            // OpenChat and CloseChat or Hide.
            _cancelChatAction = new ActionCancellable(() =>
            {
                CloseChat();
                return CancelResult.Canceled;
            }, String.Empty);
            _canNotify = true;

            // The hook runs last, so a subclass sees Chat, the button and the event wiring already
            // in place.
            OnCreate(chatCanvas, widgetContainerNode);
        }

        public void Show()
        {
            _container.AddChild(_chatButtonView);
        }

        public void Hide()
        {
            _container.RemoveChild(_chatButtonView, ComponentRemoveMode.KeepProperties);
            _navigationStack.Unregister(_cancelChatAction);
            _chatCanvas.RemoveChild(_touchHolderNode, ComponentRemoveMode.KeepProperties);
            // _canNotify is false only while open, so wasOpen is true only if OpenChat ran without
            // a later close; unlike CloseChat, Hide leaves the button off the container.
            var wasOpen = !_canNotify;
            _canNotify = true;
            if (wasOpen)
            {
                OnCloseChat();
            }
        }

        public void Dispose()
        {
            Chat.CloseClicked -= CloseChat;
            _chatButtonView.OpenChat -= OpenChat;
            _navigationStack.Unregister(_cancelChatAction);
            // Here the button is removed with ComponentRemoveMode.Default, while every other
            // removal in this class uses KeepProperties.
            _container.RemoveChild(_chatButtonView, ComponentRemoveMode.Default);
            _chatCanvas.RemoveChild(_touchHolderNode, ComponentRemoveMode.KeepProperties);
            _touchHolderNode.RemoveChild(Chat, ComponentRemoveMode.KeepProperties);
            // Chat and the holder are disposed here, so the object cannot be shown again after
            // Dispose.
            Chat.Dispose();
            _touchHolderNode.Dispose();

            OnDispose();
        }

        protected virtual void OnDispose()
        {
        }

        protected abstract void OnCreate(ContainerNode chatCanvas, ContainerNode widgetContainerNode);
        protected abstract Vector2D GetChatPosition(ContainerNode chatCanvas, ContainerNode widgetContainerNode);
        protected abstract void OnTouchEvent(WidgetNode node, AbstractTouchEvent abstractTouchEvent);
        protected abstract void OnOpenChat();
        protected abstract void OnCloseChat();

        protected void OpenChat()
        {
            // Registering the cancel action first lets the navigation stack close the chat through
            // CloseChat once it is open.
            _navigationStack.Register(_cancelChatAction);
            _container.RemoveChild(_chatButtonView, ComponentRemoveMode.KeepProperties);
            _chatCanvas.AddChild(_touchHolderNode);
            _canNotify = false;

            OnOpenChat();
        }

        protected void CloseChat()
        {
            _navigationStack.Unregister(_cancelChatAction);
            // Re-adding the button is queued through Game.MarshalAsync, while the unregister and
            // the canvas removal around it happen immediately.
            _container.Game.MarshalAsync(() => _container.AddChild(_chatButtonView));
            _chatCanvas.RemoveChild(_touchHolderNode, ComponentRemoveMode.KeepProperties);
            _canNotify = true;

            OnCloseChat();
        }
    }
}
