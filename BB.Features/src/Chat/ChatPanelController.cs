/*
 * Runs the chat panel as a multi-tab controller with Chat, Emoticons and Settings tabs.
 * OnInitialize builds a node tree and a view context, has the showing behavior create the chat
 * view, loads the emoticon and turn-in symbol providers and opens the Chat tab. OnStart wires the
 * view events, the chat button and incoming messages, then attaches the node to the scene; OnStop
 * removes the same subscriptions and the node. Tab switches from the view go through
 * ActivateTabAsync to GetControllerBuilder, which builds each tab's controller in the shared chat
 * view context, drawn into the view's Placeholder.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Controllers.MultiTab;
using BB.Features.Bsn;
using BB.Features.Chat.Behaviors;
using BB.Features.Chat.Emoticons;
using BB.Features.Chat.Events;
using BB.Features.Chat.Messages;
using BB.Features.Chat.Messenger;
using BB.Features.Chat.Settings;
using BB.Features.Chat.Views;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.IdentityVerification;
using Monosyne;
using Core.UI;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Chat
{
    public class ChatPanelController : MultiTabControllerWithResultBase<ChatTabs>
    {
        #region Inner types

        /// <summary>
        /// Data handed through unchanged to the MessagesController that the Chat tab builds.
        /// </summary>
        public class Parameters
        {
            public readonly IRoomInfoProvider RoomInfo;

            public readonly InitialMessage[] InitialMessages;
            public readonly int CityId;

            public Parameters(IRoomInfoProvider roomInfo, InitialMessage[] initialMessages, int cityId)
            {
                RoomInfo = roomInfo;
                InitialMessages = initialMessages;
                CityId = cityId;
            }
        }

        #endregion

        #region Members

        private readonly Parameters _parameters;

        private readonly Game _game;
        private readonly IControllerFactory _controllerFactory;

        private readonly GameSession _gameSession;
        private readonly IEmoticonsProvider _emoticonsProvider;
        private readonly ITurnInSymbolProvider _turnInSymbolProvider;
        private readonly IChatMessenger _messenger;
        private readonly ChatSettings _chatSettings;
        private readonly ChatConfig _chatConfig;

        private readonly ViewContextFactory _viewContextFactory;
        private readonly IChatShowingBehavior _showingBehavior;

        private readonly AuthenticationInfo _authenticationInfo;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly ITriggerFeatureWithSocialLoginCommand _triggerFeatureWithSocialLoginCommand;

        /// <summary>
        /// Assigned in OnInitialize from the showing behavior, so every handler and tab builder
        /// depends on initialization having run first.
        /// </summary>
        private IChatView _chatView;
        private IViewContext _chatViewContext;
        private ContainerNode _chatNode;

        private ContainerNode _chatCanvas;
        private ContainerNode _chatViewContextView;

        #endregion

        #region Construction

        /// <summary>
        /// The showing behavior is created once, here, from the factory. The base receives a tab
        /// configuration that registers all three tabs.
        /// </summary>
        public ChatPanelController(Parameters parameters, Game game, IControllerFactory controllerFactory,
                                   GameSession gameSession, IEmoticonsProvider emoticonsProvider,
                                   ITurnInSymbolProvider turnInSymbolProvider, IChatMessenger messenger,
                                   ChatSettings chatSettings, ChatConfig chatConfig,
                                   Func<IChatShowingBehavior> chatShowingBehaviorFactory, ViewContextFactory viewContextFactory,
                                   AuthenticationInfo authenticationInfo, IBingoSocialNetworkSettings bingoSocialNetworkSettings,
                                   ITriggerFeatureWithSocialLoginCommand triggerFeatureWithSocialLoginCommand)
            : base(new ChatTabConfigurationProvider())
        {
            _parameters = parameters;

            _game = game;
            _controllerFactory = controllerFactory;

            _gameSession = gameSession;
            _emoticonsProvider = emoticonsProvider;
            _turnInSymbolProvider = turnInSymbolProvider;
            _messenger = messenger;
            _chatSettings = chatSettings;
            _chatConfig = chatConfig;

            _viewContextFactory = viewContextFactory;
            _authenticationInfo = authenticationInfo;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _triggerFeatureWithSocialLoginCommand = triggerFeatureWithSocialLoginCommand;
            _showingBehavior = chatShowingBehaviorFactory();
        }

        #endregion

        #region Overrides of ControllerBase

        protected override void OnInitialize()
        {
            // _chatNode holds two layers: the canvas where the behavior places the chat view, and
            // the node that tab controllers draw into. DrawOrder 0 and 1 set the order between
            // them.
            _chatNode = new ContainerNode(_game, 2) { Id = "_chatNode" };
            
            _chatCanvas = new ContainerNode(_game, 1) { DrawOrder = 0 };
            _chatViewContextView = new ContainerNode(_game, 0) { DrawOrder = 1 };

            _chatNode.AddChild(_chatCanvas);
            _chatNode.AddChild(_chatViewContextView);

            // All three tab builders use this context, so every tab controller lives under
            // _chatViewContextView.
            _chatViewContext = _viewContextFactory(_chatViewContextView, "ChatViewContext");

            _showingBehavior.Create(_chatCanvas, Canvas);

            // Read only after Create, because the behavior produces the view there.
            _chatView = _showingBehavior.Chat;

            _emoticonsProvider.Load();
            _turnInSymbolProvider.Load();

            // The font name is copied into the config before ActivateInitialTab builds the first
            // tab controller.
            _chatConfig.FontName = _chatView.FontName;

            // The login prompt appears only when the account is not a social one and the relations
            // feature is also inactive.
            if (!_authenticationInfo.IsSocialAccount && !_bingoSocialNetworkSettings.IsRelationsFeatureActive)
                _chatView.NeedLogin();

            // Runs GetControllerBuilder with ChatTabs.Chat and isInitial set.
            ActivateInitialTab(ChatTabs.Chat);
        }

        protected override void OnStart()
        {
            // These four handlers and the OpenChat handler are removed in OnStop. Keep both lists
            // matching, or a stop and restart leaves duplicate subscriptions.
            _chatView.TabChaged += OnTabChaged;
            _chatView.LoginClicked += OnLoginClicked;
            _chatView.SubmitMessage += OnSubmitMessage;
            _chatView.CloseClicked += OnCloseChatClicked;

            _showingBehavior.Show();
            _showingBehavior.ChatButton.OpenChat += OnOpenChatClicked;

            _messenger.MessageReceived.Subscribe(OnMessageReceived);

            // The node joins the scene only after every subscription is in place.
            ViewContext.View.AddChild(_chatNode);
        }

        protected override void OnStop()
        {
            _chatView.TabChaged -= OnTabChaged;
            _chatView.LoginClicked -= OnLoginClicked;
            _chatView.SubmitMessage -= OnSubmitMessage;
            _chatView.CloseClicked -= OnCloseChatClicked;

            _messenger.MessageReceived.Unsubscribe(OnMessageReceived);

            _showingBehavior.ChatButton.OpenChat -= OnOpenChatClicked;
            _showingBehavior.Hide();

            ViewContext.View.RemoveChild(_chatNode);
        }

        /// <summary>
        /// Releases the objects this controller created: the tab view context, the node tree and
        /// the showing behavior.
        /// </summary>
        protected override void OnDisposeInternal()
        {
            _chatViewContext.Dispose();
            _chatNode.Dispose();
            _showingBehavior.Dispose();
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Inserts the emoticon into the input, then returns to the Chat tab through the same
            // path as a tab click from the view. Returning true marks the event as handled.
            var addEmoticonEvent = e as AddEmoticonEvent;
            if (addEmoticonEvent != null)
            {
                _chatView.InsertText(addEmoticonEvent.Emoticon);
                OnTabChaged(ChatTabs.Chat);

                return true;
            }
            
            if (e is StartChatLoadingEvent)
            {
                _chatView.StartLoading();
                return true;
            }
            
            if (e is StopChatLoadingEvent)
            {
                _chatView.StopLoading();
                return true;
            }

            // Events not matched above go to the base handling.
            return base.HandleEvent(e);
        }

        #endregion

        #region Overrides of MultiTabControllerWithResultBase

        /// <summary>
        /// Chat receives the room info, the initial messages, the view's small, middle and big
        /// message font sizes and the city id. Emoticons and Settings each receive the view's
        /// sounds. Any other key throws ArgumentOutOfRangeException.
        /// </summary>
        protected override IControllerBuilder GetControllerBuilder(ChatTabs tabKey, bool isInitial)
        {
            switch (tabKey)
            {
                case ChatTabs.Chat:
                    return _controllerFactory.CreateEx<MessagesController, MessagesController.Parameters>(
                            new MessagesController.Parameters(_parameters.RoomInfo, _parameters.InitialMessages, _chatView.MessageSmallFontSize,
                                                              _chatView.MessageMiddleFontSize, _chatView.MessageBigFontSize, _parameters.CityId))
                        .WithContext(_chatViewContext)
                        .WithCanvas(_chatView.Placeholder);

                case ChatTabs.Emoticons:
                    return _controllerFactory.CreateEx<EmoticonsController, EmoticonsController.Parameters>(
                            new EmoticonsController.Parameters(_chatView.Sounds))
                        .WithContext(_chatViewContext)
                        .WithCanvas(_chatView.Placeholder);

                case ChatTabs.Settings:
                    return _controllerFactory.CreateEx<SettingsController, SettingsController.Parameters>(
                            new SettingsController.Parameters(_chatView.Sounds))
                        .WithContext(_chatViewContext)
                        .WithCanvas(_chatView.Placeholder);

                default:
                    throw new ArgumentOutOfRangeException(nameof(tabKey), tabKey, null);
            }
        }

        /// <summary>
        /// The disabled-chat text is shown only on the Chat tab while chat is disabled. For
        /// example, with chat off the text stays hidden on Settings and appears on switching to
        /// Chat.
        /// </summary>
        protected override void OnTabActivated(ChatTabs tab)
        {
            _chatView.ChatTab = tab;

            if (tab == ChatTabs.Chat)
            {
                if (_chatSettings.ChatEnabled)
                    _chatView.HideDisabledText();
                else
                    _chatView.ShowDisabledText();
            }
            else
            {
                _chatView.HideDisabledText();
            }
        }

        #endregion

        #region Handlers

        private void OnCloseChatClicked()
        {
            DispatchBubblingEvent(ChatEvent.Close);
        }

        private void OnOpenChatClicked()
        {
            DispatchBubblingEvent(ChatEvent.Open);
        }

        /// <summary>
        /// Runs the social-login command with the SyncFacebook triggering params and ChatPanel as
        /// the source. Being an async void handler, the view never waits for it to finish.
        /// </summary>
        private async void OnLoginClicked()
        {
            await _triggerFeatureWithSocialLoginCommand.ExecuteAsync(this, PredefinedTriggeringParams.SyncFacebook,
                                                                     LoginSource.ChatPanel);
        }

        /// <summary>
        /// Async void so it can serve as the view's TabChaged handler; the activation is not
        /// awaited by the caller.
        /// </summary>
        private async void OnTabChaged(ChatTabs tab)
        {
            await ActivateTabAsync(tab);
        }

        private void OnSubmitMessage(string message)
        {
            // While chat is disabled, a submitted message is dropped without any feedback. After a
            // send, focus goes back to the view.
            if (_chatSettings.ChatEnabled)
            {
                _messenger.SendMessage(message);
                _chatView.Focus();
            }
        }

        private void OnMessageReceived(MessageModel messageModel)
        {
            // Notifies only for messages from another user, and only while the behavior allows it
            // and both chat and notifications are enabled. A user's own message never lights the
            // button.
            if (messageModel.UserId != _gameSession.UserProfile.UserId  &&
                _showingBehavior.CanNotify &&
                _chatSettings.ChatEnabled &&
                _chatSettings.NotificationsEnabled)
            {
                _showingBehavior.ChatButton.Notify();
            }
        }

        #endregion
    }
}
