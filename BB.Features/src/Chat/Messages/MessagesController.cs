/*
 * Runs the chat message panel. At initialization it builds the panel view and its data binding.
 * While the panel is started, it feeds messenger messages into the panel's data model. It also
 * turns a click on another user's message into a context menu. The click path drops blank, own,
 * "-1" and moderator senders, fetches the sender's relation data behind a spinner, sets up the
 * menu buttons from the result, and only then shows the menu. Menu button presses dispatch to
 * moderation, friendship and inventory actions. Each of these acts on the message stored as
 * selected when it was clicked.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Environment;
using BB.Execution;
using BB.Features.Bsn;
using BB.Features.Chat.Dto;
using BB.Features.Chat.Emoticons;
using BB.Features.Chat.Messages.Views;
using BB.Features.Chat.Messenger;
using BB.Features.Chat.Moderation;
using BB.Features.Chat.Moderation.Models;
using BB.Features.Chat.Moderation.Relations;
using BB.Features.Chat.Moderation.Views;
using BB.Features.Chat.Settings;
using BB.Features.Chat.Views;
using BB.Features.Communication;
using BB.Features.ErrorHandling;
using BB.Features.Inventory;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Extensions;
using BB.Features.User.Models;
using BB.MonosyneExt;
using Core;
using ContentSystem;
using Ioc;
using Monosyne;

namespace BB.Features.Chat.Messages
{
    /// <summary>
    /// The lifecycle runs in this order: OnInitialize creates the view, OnStart attaches it to the
    /// canvas and subscribes, OnStop detaches both, and OnDispose releases the view. Every member
    /// that dereferences _messageView with ! relies on OnInitialize having already run.
    /// </summary>
    internal class MessagesController : ControllerBase
    {
        #region nested types

        /// <summary>
        /// Inputs fixed at creation. The three font sizes are the values FontSize chooses between
        /// for the user's chat size setting. CityId is passed on only when the collection items tab
        /// is opened.
        /// </summary>
        internal class Parameters
        {
            public Parameters(
                IRoomInfoProvider roomInfoProvider,
                InitialMessage[] initialMessages,
                int smallFontSize,
                int middleFontSize,
                int bigFontSize,
                int cityId)
            {
                RoomInfoProvider = roomInfoProvider;
                InitialMessages = initialMessages;
                SmallFontSize = smallFontSize;
                MiddleFontSize = middleFontSize;
                BigFontSize = bigFontSize;
                CityId = cityId;
            }

            public readonly IRoomInfoProvider RoomInfoProvider;
            public readonly InitialMessage[] InitialMessages;
            public readonly int SmallFontSize;
            public readonly int MiddleFontSize;
            public readonly int BigFontSize;
            public readonly int CityId;
        }

        #endregion

        private readonly Parameters _parameters;
        private readonly IChatMessenger _messenger;
        private readonly IContentProvider _contentProvider;
        private readonly IChatViewsFactory _viewsFactory;
        private readonly GameSession _gameSession;
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly IClipboard _clipboard;
        private readonly IModerationFacade _moderationFacade;
        private readonly ChatSettings _chatSettings;
        private readonly IEmoticonsProvider _emoticonsProvider;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ITurnInSymbolProvider _turnInSymbolProvider;
        private readonly IAchievementBadgeSymbolProvider _achievementBadgeSymbolProvider;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly IRelationStatusProvider _relationStatusProvider;
        private readonly IOpenFriendInventoryCommand _openFriendInventoryCommand;
        private readonly IRoomInfoProvider _roomInfoProvider;
        /// <summary>
        /// May be null. OnInitialize checks for null before posting these.
        /// </summary>
        private readonly InitialMessage[] _initialMessages;
        private readonly ISocialNetworkFriendsCommunicationService _friendsCommunicationService;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly IBingoSocialRelationsAnalytics _bingoSocialRelationsAnalytics;
        private IMessagesPanelView? _messageView;
        /// <summary>
        /// Set on each click that passes the sender filters and never cleared afterwards.
        /// SelectedUserId and every menu action read the sender from here.
        /// </summary>
        private MessageViewModel? _selectedMessage;
        /// <summary>
        /// A new source is created for each accepted click, and the source from an earlier click is
        /// replaced. Its token is handed to the relation fetch, and MessageViewOnUnselectMessage
        /// cancels it.
        /// </summary>
        private CancellationTokenSource? _menuCancellationTokenSource;
        /// <summary>
        /// Friendship state from the most recent successful relation fetch. It stays at its
        /// previous value if a fetch fails or does not complete, and GetUserModel passes it on.
        /// </summary>
        private bool _isFriend;
        /// <summary>
        /// The emoticon flag and font size last applied to the view. IsSettingsChanged compares
        /// these with the current settings to decide whether OnStart must reapply them.
        /// </summary>
        private bool _isEmoticonsEnabled;
        private ChatFontSize _fontSize;

        public MessagesController(
            Parameters parameters,
            IChatMessenger messenger,
            IContentProvider contentProvider,
            IChatViewsFactory viewsFactory,
            GameSession gameSession,
            IUserAvatarViewModelFactory avatarViewModelFactory,
            IClipboard clipboard,
            IModerationFacade moderationFacade,
            ChatSettings chatSettings,
            IEmoticonsProvider emoticonsProvider,
            ICreateControllerCommand createControllerCommand,
            ITurnInSymbolProvider turnInSymbolProvider,
            IAchievementBadgeSymbolProvider achievementBadgeSymbolProvider,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            IRelationStatusProvider relationStatusProvider,
            IOpenFriendInventoryCommand openFriendInventoryCommand,
            ISocialNetworkFriendsCommunicationService friendsCommunicationService,
            IOverlayFactory overlayFactory,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            IBingoSocialRelationsAnalytics bingoSocialRelationsAnalytics)
        {
            _parameters = parameters;
            _messenger = messenger;
            _contentProvider = contentProvider;
            _viewsFactory = viewsFactory;
            _gameSession = gameSession;
            _avatarViewModelFactory = avatarViewModelFactory;
            _clipboard = clipboard;
            _moderationFacade = moderationFacade;
            _chatSettings = chatSettings;
            _emoticonsProvider = emoticonsProvider;
            _createControllerCommand = createControllerCommand;
            _turnInSymbolProvider = turnInSymbolProvider;
            _achievementBadgeSymbolProvider = achievementBadgeSymbolProvider;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _relationStatusProvider = relationStatusProvider;
            _openFriendInventoryCommand = openFriendInventoryCommand;
            _roomInfoProvider = parameters.RoomInfoProvider;
            _initialMessages = parameters.InitialMessages;
            _friendsCommunicationService = friendsCommunicationService;
            _overlayFactory = overlayFactory;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _bingoSocialRelationsAnalytics = bingoSocialRelationsAnalytics;
        }

        /// <summary>
        /// Throws NullReferenceException if read before OnMessageClicked has stored a message. It
        /// is reached only from the click handler after the store, or from menu buttons.
        /// </summary>
        private string SelectedUserId => _selectedMessage!.Model.UserId;

        protected override void OnInitialize()
        {
            // These are cached here so that OnStart can tell whether the settings changed while
            // the panel was stopped.
            _isEmoticonsEnabled = _chatSettings.EmoticonsEnabled;
            _fontSize = _chatSettings.FontSize;

            var contentNode = _contentProvider.Get("external/features/chat/chat");
            _messageView = _viewsFactory.CreateMessagesPanelView();
            _messageView.AddOwnership(contentNode);
            // FontSize turns the setting into a concrete size from Parameters. The view receives
            // it together with the emoticon flag.
            _messageView.ChangeParameters(FontSize(_fontSize), _isEmoticonsEnabled);

            // The binding renders rows from the view's data model and resolves emoticons, turn-in
            // symbols and achievement badges through the given providers.
            _messageView.DataViewBinding = new MessagesBindings(
                _messageView.Content.Game,
                _messageView.DataModel,
                _emoticonsProvider,
                _turnInSymbolProvider,
                _achievementBadgeSymbolProvider);

            // Initial messages go out through the messenger with a user id of a single space.
            // OnMessageClicked rejects that id, so clicking these lines never opens the user menu.
            // They are sent before OnStart subscribes, and that subscription uses replay.
            if (_initialMessages != null)
            {
                foreach (var initialMessage in _initialMessages)
                {
                    _messenger.SendLocalMessage(new ReceivedMessageDto
                    {
                        userid = " ",
                        username = initialMessage.User,
                        text = initialMessage.Message
                    });
                }
            }
        }

        protected override void OnStart()
        {
            // Enable is re-read on every start, so a change to the chat-enabled setting takes
            // effect the next time the panel starts.
            _messageView!.Enable = _chatSettings.ChatEnabled;
            _messageView.MessageClicked += OnMessageClicked;
            _messageView.MessageMenu.ButtonClicked += OnMenuButtonClicked;
            _messageView.MessageMenu.ProfileButtonClicked += OnProfileButtonClicked;
            Canvas!.AddChild(_messageView);
            
            // Example: the cached size is Small and the user switched to Big while the panel was
            // stopped. The values differ, so the view receives BigFontSize and the cache is
            // updated.
            if (IsSettingsChanged())
            {
                _isEmoticonsEnabled = _chatSettings.EmoticonsEnabled;
                _fontSize = _chatSettings.FontSize;
                _messageView.ChangeParameters(FontSize(_fontSize), _isEmoticonsEnabled);
            }

            // This subscription comes last, so the view is on the canvas and its events are wired
            // before any replayed message reaches OnMessageReceived.
            _messenger.MessageReceived.SubscribeWithReplay(OnMessageReceived);
        }

        protected override void OnStop()
        {
            _messenger.MessageReceived.Clear();
            _messenger.MessageReceived.Unsubscribe(OnMessageReceived);
            // This undoes OnStart's wiring. UnselectMessage is removed too because it is added
            // only when a menu is shown and may still be attached at stop.
            _messageView!.MessageClicked -= OnMessageClicked;
            _messageView.UnselectMessage -= MessageViewOnUnselectMessage;
            _messageView.MessageMenu.ButtonClicked -= OnMenuButtonClicked;
            _messageView.MessageMenu.ProfileButtonClicked -= OnProfileButtonClicked;
            Canvas!.RemoveChild(_messageView);
        }

        protected override void OnDispose()
        {
            // The null check covers a controller that is disposed without OnInitialize having
            // created the view.
            _messageView.DisposeIfNotNull();
        }

        /// <summary>
        /// Called for each message the messenger delivers while started. The data model does its
        /// own locking and marshals row notifications.
        /// </summary>
        private void OnMessageReceived(MessageModel messageModel)
        {
            _messageView!.DataModel.AddMessage(messageModel);
        }

        /// <summary>
        /// An async void event handler. The early returns leave the current selection, highlight
        /// and menu untouched.
        /// </summary>
        private async void OnMessageClicked(MessageViewModel messageViewModel, Vector2D clickPosition)
        {
            var userId = messageViewModel.Model.UserId;

            // Blank ids are skipped, including the single-space id that OnInitialize gives initial
            // messages.
            if (userId == " " || string.IsNullOrWhiteSpace(userId))
            {
                return;
            }

            if (userId == _gameSession.UserProfile.UserId)
            {
                return;
            }

            if (userId == "-1")
            {
                return;
            }

            // Messages from moderators never open the menu, whatever role the clicking user has.
            if (_gameSession.Moderators.Contains(userId))
            {
                return;
            }

            // Overwrites any earlier selection. From here on, SelectedUserId refers to this
            // message's sender.
            _selectedMessage = messageViewModel;
            _menuCancellationTokenSource = new CancellationTokenSource();

            var menuCancellationToken = _menuCancellationTokenSource.Token;

            messageViewModel.Highlight = true;

            // A fallback avatar built from the message alone. It is replaced only if the relations
            // fetch below completes.
            var avatarModel = _avatarViewModelFactory.Create(messageViewModel.Model.Avatar);

            var menuView = _messageView!.MessageMenu;
            // The menu view is reset before its buttons are configured for this sender.
            menuView.Reset();

            if (_gameSession.UserInventory.UserType == UserType.Admin)
            {
                ShowAdminButtons(messageViewModel, menuView);
            }

            // The label shows the current block state. ToggleBlockAsync checks the same state
            // again when pressed, so label and action agree.
            menuView.Buttons[MessageMenuButtonType.Block].SetText(_moderationFacade.IsBlocked(SelectedUserId) ? "Unblock" : "Block");

            ShowMenuButtons(
                MessageMenuButtonType.Block,
                MessageMenuButtonType.Report);

            // The overlay is disposed when the using block ends, so the spinner is hidden even if
            // an awaited call throws.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                if (_bingoSocialNetworkSettings.IsRelationsFeatureActive)
                {
                    using (var childContext = ViewContext.CreateChild())
                    {
                        // The child context and the menu token are both handed to the fetch.
                        // Cancelling the menu's token source applies to this request.
                        var userDataOperation = await _friendsCommunicationService.GetUserDataAsync(SelectedUserId, childContext, menuCancellationToken);

                        // The controller may have stopped during the await, so results are applied
                        // only while it is alive. If the fetch did not complete, the menu still
                        // opens with only Block, Report and any admin buttons, plus the fallback
                        // avatar.
                        if (userDataOperation.IsCompleted && IsControllerAlive)
                        {
                            var user = userDataOperation.Result;

                            _isFriend = user.Relations.IsFriend;
                            var isProfileAvailable = user.Profile.Privacy.IsProfileAvailable(_isFriend);
                            SetupInventoryButton(isProfileAvailable);
                            SetupFriendsButtons(user);
                            // The profile button is blocked whenever the new friends center
                            // feature is disabled.
                            SetupProfileButton(!_bingoSocialNetworkSettings.IsNewFriendsCenterFeatureEnabled);

                            // The avatar is rebuilt with the user's frame. Its indication is None
                            // when only internal friends are active or Facebook features are
                            // disabled; otherwise it is a social icon.
                            avatarModel = _avatarViewModelFactory.Create(
                                user.Profile.Avatar,
                                user.FrameId,
                                _bingoSocialNetworkSettings.IsOnlyInternalFriendsFeatureActive || _bingoSocialNetworkSettings.IsFacebookFeaturesDisabled 
                                    ? user.ToIndicationModel(UserAvatarIndicationType.None)
                                    : user.ToIndicationModel(UserAvatarIndicationType.SocialIcon));
                        }
                    }
                }
                else
                {
                    // In this branch there are no friend buttons, and the avatar stays as built
                    // from the message.
                    var relationResult = await GetRelationStatusAsync(menuCancellationToken);

                    if (relationResult.IsCompleted && IsControllerAlive)
                    {
                        var response = relationResult.Result;

                        _isFriend = response.is_friend;
                        var isProfileAvailable = response.access_level.IsProfileAvailable(_isFriend);
                        SetupInventoryButton(isProfileAvailable);

                        SetupProfileButton(!_bingoSocialNetworkSettings.IsNewFriendsCenterFeatureEnabled);
                    }
                }
            } // hide spinner

            // The controller may have died while awaiting. In that case the menu is not shown and
            // UnselectMessage is not subscribed.
            if (IsControllerDead)
            {
                return;
            }

            // UnselectMessage is subscribed only after the menu exists. Its handler unsubscribes
            // itself, so each shown menu adds exactly one subscription.
            _messageView.ShowMessageMenu(ViewContext.View, messageViewModel.Model, avatarModel, clickPosition);
            _messageView.UnselectMessage += MessageViewOnUnselectMessage;
        }

        /// <summary>
        /// Builds the same kind of strategy as ExecutionStrategy, but typed for the response and
        /// with a fixed error code. The connection-lost popup is tied to StopToken, while the
        /// request itself is cancelled by the menu token.
        /// </summary>
        private async Task<IOperationResult<RelationStatusResponse>> GetRelationStatusAsync(CancellationToken menuCancellationToken)
        {
            return await _executionStrategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(ViewContext, StopToken)
                .ForSilentRequest(17008)
                .Build<RelationStatusResponse>()
                .ExecuteAsync(() => _relationStatusProvider.RequestRelationStatusAsync(SelectedUserId), menuCancellationToken);
        }

        /// <summary>
        /// Only admins reach this method. The UserId button shows the raw id, and the Mute button's
        /// label and feature are switched according to the current mute state.
        /// </summary>
        private void ShowAdminButtons(MessageViewModel messageViewModel, IMessageMenu menuView)
        {
            menuView.Buttons[MessageMenuButtonType.UserId].SetText(messageViewModel.Model.UserId);

            var muteButton = menuView.Buttons[MessageMenuButtonType.Mute];
            if (_moderationFacade.IsMuted(SelectedUserId))
            {
                muteButton.SetText("Unmute");
                muteButton.GetFeature<MuteMessageMenuButtonFeature>().Unmute();
            }
            else
            {
                menuView.Buttons[MessageMenuButtonType.Mute].SetText("Mute");
                muteButton.GetFeature<MuteMessageMenuButtonFeature>().Mute();
            }

            ShowMenuButtons(
                MessageMenuButtonType.Mute,
                MessageMenuButtonType.ViewMuteList,
                MessageMenuButtonType.Admin,
                MessageMenuButtonType.UserId);
        }

        /// <summary>
        /// The inventory button is always shown. It is enabled only when the user's privacy setting
        /// makes the profile available for the current friendship state.
        /// </summary>
        private void SetupInventoryButton(bool enabled)
        {
            var inventoryButton = _messageView!.MessageMenu.Buttons[MessageMenuButtonType.Inventory];
            inventoryButton.Show();

            if (enabled)
            {
                inventoryButton.Enable();
            }
            else
            {
                inventoryButton.Disable();
            }
        }

        private void SetupProfileButton(bool blocked)
        {
            _messageView!.MessageMenu.SetProfileButtonBlocked(blocked);
        }

        /// <summary>
        /// A friend gets the accepted-friendship state and nothing else. Otherwise the invitation
        /// status decides: None shows an enabled AddFriend button, Sent shows it disabled, and
        /// Pending shows AcceptFriendship. Any other status adds no friend button.
        /// </summary>
        private void SetupFriendsButtons(FriendsCenterUserModel user)
        {
            var menu = _messageView!.MessageMenu;

            if (user.Relations.IsFriend)
            {
                menu.SetFriendshipAccepted();
                return;
            }

            switch (user.Invitation)
            {
                case FriendsCenterInvitationStatus.None:
                    var sendInvitationButton = menu.Buttons[MessageMenuButtonType.AddFriend];
                    sendInvitationButton.Show();
                    sendInvitationButton.Enable();
                    break;
                case FriendsCenterInvitationStatus.Sent:
                    var revokeInvitationButton = menu.Buttons[MessageMenuButtonType.AddFriend];
                    revokeInvitationButton.Show();
                    revokeInvitationButton.Disable();
                    break;
                case FriendsCenterInvitationStatus.Pending:
                    menu.Buttons[MessageMenuButtonType.AcceptFriendship].Show();
                    break;
            }
        }

        /// <summary>
        /// Raised by the view when the menu selection ends. The handler removes the highlight,
        /// unsubscribes itself so the next menu adds exactly one handler, and cancels the token
        /// given to the fetch.
        /// </summary>
        private void MessageViewOnUnselectMessage()
        {
            if (_selectedMessage != null)
            {
                _selectedMessage.Highlight = false;
            }

            _messageView!.UnselectMessage -= MessageViewOnUnselectMessage;
            // Assumes a click has created the token source. This holds, because the handler is
            // subscribed only at the end of OnMessageClicked.
            _menuCancellationTokenSource!.Cancel();
        }

        private async void OnProfileButtonClicked()
        {
            // The analytics event is recorded before the profile opens, whether or not opening
            // succeeds.
            _bingoSocialRelationsAnalytics.OpenUserProfileButtonClicked(BsnFriendsAnalyticsSource.Chat);
            await OpenProfileAsync();
        }

        /// <summary>
        /// An async void dispatcher. Any exception, including the throw for an unlisted type, is
        /// raised from the handler and is not returned as a Task.
        /// </summary>
        private async void OnMenuButtonClicked(MessageMenuButtonType type)
        {
            switch (type)
            {
                case MessageMenuButtonType.Admin:
                    await OpenAdminPageAsync();
                    break;
                case MessageMenuButtonType.Block:
                    await ToggleBlockAsync();
                    break;
                case MessageMenuButtonType.Mute:
                    await ToggleMuteAsync();
                    break;
                case MessageMenuButtonType.Inventory:
                    await OpenCollectionItemsAsync();
                    break;
                case MessageMenuButtonType.Report:
                    await ReportUserAsync();
                    break;
                case MessageMenuButtonType.ViewMuteList:
                    await ViewMuteListAsync();
                    break;
                case MessageMenuButtonType.UserId:
                    CopyUserId();
                    break;
                case MessageMenuButtonType.AddFriend:
                    // Both friendship calls pass "Chat" as the source and use StopToken rather
                    // than the menu token, so closing the menu does not cancel them.
                    await _friendsCommunicationService.CreateInvitationAsync(_selectedMessage!.Model.UserId, "Chat", ViewContext, StopToken);
                    break;
                case MessageMenuButtonType.AcceptFriendship:
                    await _friendsCommunicationService.AcceptInvitationAsync(_selectedMessage!.Model.UserId, "Chat", ViewContext, StopToken);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, $"Unknown action {type}");
            }
        }

        /// <summary>
        /// Each moderation action runs through a strategy built with its own error code. The code
        /// is passed to ForSilentRequest.
        /// </summary>
        private Task OpenAdminPageAsync()
        {
            var errorCode = Errors.OpenAdminPageError;
            var strategy = ExecutionStrategy(errorCode);

            return strategy.ExecuteAsync(() => _moderationFacade.OpenAdminPageAsync(), StopToken);
        }

        /// <summary>
        /// Whether to block or unblock is decided when the button is pressed, not from the label
        /// set when the menu opened.
        /// </summary>
        private Task ToggleBlockAsync()
        {
            if (!_moderationFacade.IsBlocked(SelectedUserId))
            {
                var errorCode = Errors.BlockUserError;
                var strategy = ExecutionStrategy(errorCode);

                return strategy.ExecuteAsync(() =>  _moderationFacade.BlockUserAsync(SelectedUserId), StopToken);
            }
            else
            {
                var errorCode = Errors.UnblockUserError;
                var strategy = ExecutionStrategy(errorCode);

                return strategy.ExecuteAsync(() => _moderationFacade.UnblockUserAsync(SelectedUserId), StopToken);
            }
        }

        /// <summary>
        /// Mute and unmute are scoped to the current room's id and name, read when the button is
        /// pressed.
        /// </summary>
        private Task ToggleMuteAsync()
        {
            if (!_moderationFacade.IsMuted(SelectedUserId))
            {
                var errorCode = Errors.MuteUserError;
                var strategy = ExecutionStrategy(errorCode);

                return strategy.ExecuteAsync(() =>  _moderationFacade.MuteUserAsync(SelectedUserId, _roomInfoProvider.RoomId, _roomInfoProvider.RoomName), StopToken);
            }
            else
            {
                var errorCode = Errors.UnmuteUserError;
                var strategy = ExecutionStrategy(errorCode);

                return strategy.ExecuteAsync(() => _moderationFacade.UnmuteUserAsync(SelectedUserId, _roomInfoProvider.RoomId, _roomInfoProvider.RoomName), StopToken);
            }
        }

        /// <summary>
        /// Opens the friend inventory on the UserInfo tab for the selected sender.
        /// </summary>
        private Task OpenProfileAsync()
        {
            var userModel = GetUserModel();
            return _openFriendInventoryCommand.ExecuteAsync(this, InventoryTab.UserInfo, userModel);
        }

        private Task OpenCollectionItemsAsync()
        {
            var userModel = GetUserModel();
            return _openFriendInventoryCommand.ExecuteAsync(this, InventoryTab.CollectionItems, userModel, cityId: _parameters.CityId);
        }

        /// <summary>
        /// Name and avatar come from the message, and friendship from the last fetch. The fourth
        /// argument is always 0.
        /// </summary>
        private UserModel GetUserModel()
        {
            return new UserModel(_selectedMessage!.Model.UserName, SelectedUserId, _selectedMessage.Model.Avatar, 0, _isFriend);
        }

        /// <summary>
        /// Room, game and player count are read from the room info provider when the report is
        /// sent.
        /// </summary>
        private Task ReportUserAsync()
        {
            var errorCode = Errors.ReportUserError;
            var strategy = ExecutionStrategy(errorCode);

            return strategy.ExecuteAsync(() => _moderationFacade.ReportUserAsync(
                        SelectedUserId,
                        _roomInfoProvider.RoomId,
                        _roomInfoProvider.RoomName,
                        _roomInfoProvider.GameId,
                        _roomInfoProvider.PlayersCount), StopToken);
        }

        /// <summary>
        /// The popup receives a fetcher for the mute list and an unmute delegate bound to the
        /// current room. Unmuting from the list therefore uses the same room scope as
        /// ToggleMuteAsync.
        /// </summary>
        private Task ViewMuteListAsync()
        {
            var blockListParameters = new BlockListController.Parameters(
                _moderationFacade.GetMuteListAsync,
                id => _moderationFacade.UnmuteUserAsync(id, _roomInfoProvider.RoomId, _roomInfoProvider.RoomName),
                BlockListPopupMode.Mute);
            return _createControllerCommand.CreateAndAddControllerAsync<BlockListController, Monosyne.Unit>(this,
                controller => { controller.RequestParameters = blockListParameters; });
        }

        private void CopyUserId()
        {
            _clipboard.Set(_selectedMessage!.Model.UserId);
        }

        /// <summary>
        /// Any value other than Small, Middle or Big falls back to MiddleFontSize.
        /// </summary>
        private int FontSize(ChatFontSize fontSize)
        {
            switch (fontSize)
            {
                case ChatFontSize.Small:
                    return _parameters.SmallFontSize;
                case ChatFontSize.Middle:
                    return _parameters.MiddleFontSize;
                case ChatFontSize.Big:
                    return _parameters.BigFontSize;
                default:
                    return _parameters.MiddleFontSize;
            }
        }

        /// <summary>
        /// Returns true if either the emoticon flag or the font size differs from the values last
        /// applied.
        /// </summary>
        private bool IsSettingsChanged()
        {
            return _isEmoticonsEnabled != _chatSettings.EmoticonsEnabled ||
                   _fontSize != _chatSettings.FontSize;
        }

        /// <summary>
        /// The connection-lost popup ends with StopToken. The error code is passed to
        /// ForSilentRequest.
        /// </summary>
        private IExecutionStrategy ExecutionStrategy(int errorCode)
        {
            return _executionStrategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(ViewContext, StopToken)
                .ForSilentRequest(errorCode)
                .Build();
        }

        /// <summary>
        /// Only shows the listed buttons. It does not hide any others.
        /// </summary>
        private void ShowMenuButtons(params MessageMenuButtonType[] types)
        {
            foreach (var type in types)
            {
                _messageView!.MessageMenu.Buttons[type].Show();
            }
        }
    }
}
