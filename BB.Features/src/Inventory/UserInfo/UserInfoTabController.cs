/*
 * Builds and drives the inventory's user info tab, in either current-user or friend mode.
 * OnInitialize creates the view, filling it with profile, level and statistics from the game
 * session, plus badges and social controls. OnStart attaches view and service handlers and adds
 * the view to the Canvas; OnStop undoes both, and OnDispose disposes the view. OnInitialize must
 * run before OnStart, because it creates _view. Friend events rewrite Relations and
 * InvitationStatus on the shared InventoryInfo, and SetupSocialNetworkControls reads them back to
 * pick the friend layout.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Features.Bsn;
using BB.Features.City;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Model;
using BB.Features.AchievementBadges;
using BB.Features.AchievementBadges.Profile;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup;
using BB.Features.Chef.Popup.Leaderboard;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.Login;
using BB.Features.Login.Common;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Models;
using BB.Features.Models;
using BB.Features.Inventory.UserInfo.Country;
using BB.Features.EditProfile;
using BB.Features.EditProfile.Analytics;
using BB.Features.Inventory.Events;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.User.CopyBingoId;
using BB.Features.User.Models;
using BB.SocialNetwork;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.SocialNetwork.Friends.Events;
using BB.Features.SocialNetwork.Friends.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Core;
using ContentSystem;
using Monosyne;

namespace BB.Features.Inventory.UserInfo
{
    public class UserInfoTabController : ControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IDeviceInfo _deviceInfo;
        private readonly ViewContextFactory _viewContextFactory;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ICitiesRepository _citiesRepository;
        private readonly ICityCompleteChecker _cityCompleteChecker;
        /// <summary>
        /// Taken once from the provider in the constructor. Later reads such as UserProfile go
        /// through this same session object, so they see whatever it holds at that moment.
        /// </summary>
        private readonly GameSession _gameSession;
        /// <summary>
        /// Built for the Elite subscription type only. It answers IsSubscriptionActive in
        /// SetupControls and raises the activate and deactivate events handled in OnStart.
        /// </summary>
        private readonly ISubscriptionFacade _eliteSubscriptionFacade;
        private readonly IAchievementBadgeProfileViewModelsFactory _achievementBadgeProfileViewModelsFactory;
        private readonly IInventoryPathResolver _inventoryPathProvider;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly InventoryInfo _inventoryInfo;
        private readonly IOpenEditProfilePopupCommand _openEditProfilePopupCommand;
        private readonly IEditProfileAnalytics _editProfileAnalytics;
        private readonly ITriggerFeatureWithSocialLoginCommand _triggerFeatureWithSocialLoginCommand;
        private readonly ISocialNetworkFriendsCommunicationService _friendsCommunicationService;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IBsnFriendsEventProducer _bsnFriendsEventProducer;
        private readonly ILoginInfoProvider _loginInfoProvider;
        private readonly AuthenticatedSession _authenticatedSession;

        /// <summary>
        /// Created in OnStart only in current-user mode with the profile feature active, so it
        /// stays null otherwise; OnStop checks for null before unsubscribing.
        /// </summary>
        private EditProfileButtonComponent _editProfileButtonComponent;
        private IUserInfoTabView _view;
        /// <summary>
        /// Set at the start of OnInitialize. Together with the profile's privacy, it decides
        /// whether statistics are filled in and whether the view is locked in OnStart.
        /// </summary>
        private bool _isFriendInfo;

        public UserInfoTabController(
            IUiFactory uiFactory,
            IDeviceInfo deviceInfo,
            ViewContextFactory viewContextFactory,
            IGameSessionProvider gameSessionProvider,
            ICreateControllerCommand createControllerCommand,
            ICitiesRepository citiesRepository,
            Func<GameSession, ICityCompleteChecker> cityCompleteCheckerFactory,
            InventoryInfo inventoryInfo,
            Func<SubscriptionType, ISubscriptionFacade> subscriptionFacadeFactory,
            Func<GameSession, IAchievementBadgeProfileViewModelsFactory> achievementBadgeViewModelsFactoryFunc,
            IInventoryPathResolver inventoryPathResolver,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            IOpenEditProfilePopupCommand openEditProfilePopupCommand,
            IEditProfileAnalytics editProfileAnalytics,
            ITriggerFeatureWithSocialLoginCommand triggerFeatureWithSocialLoginCommand,
            ISocialNetworkFriendsCommunicationService friendsCommunicationService,
            IOverlayFactory overlayFactory,
            IBsnFriendsEventProducer bsnFriendsEventProducer,
            ILoginInfoProvider loginInfoProvider,
            AuthenticatedSession authenticatedSession)
        {
            _uiFactory = uiFactory;
            _deviceInfo = deviceInfo;
            _viewContextFactory = viewContextFactory;
            _createControllerCommand = createControllerCommand;
            _citiesRepository = citiesRepository;
            _gameSession = gameSessionProvider.GameSession;
            // Both factories receive the same session, so the completion checker and the badge
            // view models read the session this controller uses.
            _cityCompleteChecker = cityCompleteCheckerFactory(_gameSession);
            _inventoryInfo = inventoryInfo;
            _eliteSubscriptionFacade = subscriptionFacadeFactory(SubscriptionType.Elite);
            _achievementBadgeProfileViewModelsFactory = achievementBadgeViewModelsFactoryFunc(_gameSession);
            _inventoryPathProvider = inventoryPathResolver;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _openEditProfilePopupCommand = openEditProfilePopupCommand;
            _editProfileAnalytics = editProfileAnalytics;
            _triggerFeatureWithSocialLoginCommand = triggerFeatureWithSocialLoginCommand;
            _friendsCommunicationService = friendsCommunicationService;
            _overlayFactory = overlayFactory;
            _bsnFriendsEventProducer = bsnFriendsEventProducer;
            _loginInfoProvider = loginInfoProvider;
            _authenticatedSession = authenticatedSession;
        }

        /// <summary>
        /// Both conditions are needed: the session must support Join Elite and its platform must be
        /// Facebook. Otherwise SetupControls never offers the Join Elite button.
        /// </summary>
        private bool JoinEliteSupported => _authenticatedSession.SupportsJoinElite && _authenticatedSession.Platform == Platform.Facebook;

        protected override void OnInitialize()
        {
            _isFriendInfo = _inventoryInfo.Mode == InventoryMode.Friend;

            var profile = _gameSession.UserProfile;
            var inventory = _gameSession.UserInventory;
            var gameInfo = _gameSession.GameInfo;
            // Relation controls are enabled when either the session supports friends or the
            // settings turn on the relations feature.
            var supportsRelations = _authenticatedSession.SupportsFriends || _bingoSocialNetworkSettings.IsRelationsFeatureActive;

            // Each With call returns the view, which lets the chain build it in one expression;
            // the path comes from the inventory path resolver.
            _view = _uiFactory.Create<IUserInfoTabView>(
                _inventoryPathProvider.GetUserInfoTabViewPath(), true)
                .WithMode(_inventoryInfo.Mode, _authenticatedSession.SupportsLogin.WithFacebook(), supportsRelations)
                .WithName(profile.UserName)
                .WithLevel(inventory.LevelInfo.Level)
                .WithUserId(profile.UserId)
                .WithExperience(inventory.LevelExperience, inventory.LevelInfo.RequiredExperience)
                .WithVersion(_deviceInfo.ClientVersion);

            // Statistics are filled unless a friend is shown and the profile is private. Current
            // user: filled. Friend with a public profile: filled. Friend with a private profile:
            // skipped. The privacy check reads _gameSession.UserProfile.
            if (!_isFriendInfo || !_gameSession.UserProfile.IsPrivate)
            {
                _view.WithStars(_gameSession.GameInfo.TotalStars)
                    .WithTotalBingos(gameInfo.TotalBingos)
                    .WithDailyCredits(_gameSession.DailyBonus.Credits)
                    .WithDailyCoins(_gameSession.DailyBonus.Coins)
                    .WithMemberSince(inventory.DateCreated)
                    .WithAchievements(gameInfo.Achievements.Count)
                    .WithCompletedRooms(GetCompletedRooms())
                    .WithCardsPlayed(gameInfo.CardsPlayed);
            }

            if (_inventoryInfo.IsBingoSocialNetworkSupported)
            {
                SetupSocialNetworkControls();
            }

            // Must run after WithMode. It only changes the view in current-user mode, choosing
            // among the connect and Join Elite layouts.
            SetupControls();
            _view.SetPrivacy(profile.Privacy);
            _view.SetFlag(profile.Flag);

            // Badges appear if either the album profile badge or the badges board is visible. In
            // current-user mode the factory gets only the place; in any other mode it also gets
            // the friend-albums visibility flag.
            if (_gameSession.AlbumsInfo.Visibility.ProfileBadge ||
                _gameSession.BadgesBoard.Visible)
            {
                var viewModels = _inventoryInfo.Mode == InventoryMode.CurrentUser
                    ? _achievementBadgeProfileViewModelsFactory.Create(AchievementBadgePlace.Profile)
                    : _achievementBadgeProfileViewModelsFactory.Create(AchievementBadgePlace.Profile, _gameSession.AlbumsInfo.Visibility.FriendAlbums);
                _view.WithAchievementBadges(viewModels);
            }

            if (_bingoSocialNetworkSettings.IsNewFriendsCenterFeatureEnabled)
            {
                _view.ShowCopyIdButton();

                // The child controller gets the profile's user id, and the parameters hide its own
                // label for the current user's id.
                CopyBingoIdController.Parameters parameters = new CopyBingoIdController.Parameters
                {
                    ShowCurrentUserIdLabel = false,
                    UserId = profile.UserId
                };

                // Added as a child of this controller and placed in the view's copy-id
                // placeholder, so it lives alongside this tab.
                _createControllerCommand.CreateAndAddController<CopyBingoIdController, CopyBingoIdController.Parameters>(
                    this, parameters, null, null, _view.CopyIdPlaceholder);
            }
        }

        protected override void OnStart()
        {
            // Every handler attached here has a matching removal in OnStop; keep the two lists in
            // step.
            _view.SelectFlagClicked += OnSelectFlagClicked;
            _view.PrivacyChanged += OnPrivacyChanged;
            _view.JoinEliteClicked += OnJoinEliteClicked;
            _view.ConnectClicked += OnConnectClicked;
            _view.BadgeClicked += OnBadgeClicked;
            _view.SocialButtonClicked += OnSocialButtonClicked;
            _bsnFriendsEventProducer.Triggered += OnFriendsEventTriggered;

            // The view goes onto the Canvas after its handlers are attached, so clicks from the
            // moment it is shown are handled.
            Canvas.AddChild(_view);

            if (_inventoryInfo.Mode == InventoryMode.CurrentUser)
            {
                // Attached only in current-user mode, but OnStop removes them in any mode.
                _eliteSubscriptionFacade.SubscriptionActivated += ShowElite;
                _eliteSubscriptionFacade.SubscriptionDeactivated += ShowJoinElite;

                if (_bingoSocialNetworkSettings.IsProfileFeatureActive)
                {
                    _editProfileButtonComponent = new EditProfileButtonComponent(_view);
                    _editProfileButtonComponent.EditProfileClicked += OpenEditProfile;

                    // A pending edit request is handled once: the popup opens, then the flag is
                    // cleared so a later start does not reopen it. OpenEditProfile is async void,
                    // so it runs up to its first await before the flag is cleared.
                    if (_inventoryInfo.EditProfileRequested)
                    {
                        OpenEditProfile();
                        _inventoryInfo.EditProfileRequested = false;
                    }
                }
            }

            // Applies only when all three conditions hold: the new friends center is enabled, a
            // friend is shown and the profile is private.
            if (_bingoSocialNetworkSettings.IsNewFriendsCenterFeatureEnabled && _isFriendInfo && _gameSession.UserProfile.IsPrivate)
            {
                _view.LockInfo();
            }

            if (_authenticatedSession.SupportsConnectGift)
            {
                _view.ShowConnectGiftIcon();
            }
        }

        /// <summary>
        /// Async void, so callers do not wait for it. The edit button stays disabled for the whole
        /// method because the using scope disposes Disable's result at the end. The child view
        /// context is disposed after the popup finishes.
        /// </summary>
        private async void OpenEditProfile()
        {
            using (_editProfileButtonComponent.Disable())
            {
                using (IViewContext childContext = ViewContext.CreateChild())
                {
                    // The flag handler is detached while the popup is open, so a flag click during
                    // editing does not open a second edit or selection.
                    _view.SelectFlagClicked -= OnSelectFlagClicked;
                    _editProfileAnalytics.SendEditProfileButtonClicked();

                    await _openEditProfilePopupCommand.ExecuteAsync(this, childContext);

                    // If the controller stopped while the popup was open, OnStop has already
                    // detached the handlers and removed the view, so the method returns without
                    // reattaching or refreshing.
                    if (StopToken.IsCancellationRequested)
                    {
                        return;
                    }

                    _view.SelectFlagClicked += OnSelectFlagClicked;

                    var profile = _gameSession.UserProfile;
                    // The popup may have changed the name and flag, so both are read again from
                    // the session profile.
                    _view.WithName(profile.UserName)
                         .SetFlag(profile.Flag);

                    // Bubbles up so that parent controllers can react to the edited profile.
                    DispatchBubblingEvent(UserAvatarChangedEvent.Default);
                }
            }
        }

        protected override void OnStop()
        {
            // The view is only taken off the Canvas here; it is disposed later in OnDispose and
            // can be added again by a later OnStart.
            Canvas.RemoveChild(_view);

            if (_editProfileButtonComponent != null)
            {
                _editProfileButtonComponent.EditProfileClicked -= OpenEditProfile;
            }

            _view.BadgeClicked -= OnBadgeClicked;
            _view.ConnectClicked -= OnConnectClicked;
            _view.PrivacyChanged -= OnPrivacyChanged;
            _view.SelectFlagClicked -= OnSelectFlagClicked;
            _view.JoinEliteClicked -= OnJoinEliteClicked;
            _view.SocialButtonClicked -= OnSocialButtonClicked;

            _eliteSubscriptionFacade.SubscriptionActivated -= ShowElite;
            _eliteSubscriptionFacade.SubscriptionDeactivated -= ShowJoinElite;
            _bsnFriendsEventProducer.Triggered -= OnFriendsEventTriggered;
        }

        protected override void OnDispose()
        {
            // Called after OnStop, so the view is already off the Canvas and its handlers
            // detached.
            _view.Dispose();
        }

        private async void OnSocialButtonClicked(UserInfoTabSocialButtonType type)
        {
            // The target is the user this inventory shows, from InventoryInfo, not the session
            // profile.
            string userId = _inventoryInfo.UserId;

            // A spinner overlay covers the tab until the request finishes. The two using blocks
            // dispose the child context first, then the overlay.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            using (IViewContext childContext = ViewContext.CreateChild())
            {
                switch (type)
                {
                    case UserInfoTabSocialButtonType.AddFriend:
                        await _friendsCommunicationService.CreateInvitationAsync(userId, "User Profile", childContext, StopToken);
                        break;

                    case UserInfoTabSocialButtonType.Unfriend:
                        // Unfriending runs the service call and the pane-hide animation at the
                        // same time; the overlay stays until both finish.
                        Task unfriendTask = _friendsCommunicationService.UnfriendUserAsync(userId, "User Profile", childContext, StopToken);
                        await Task.WhenAll(unfriendTask, _view.HideFriendsPaneAsync(StopToken));
                        break;

                    case UserInfoTabSocialButtonType.AcceptFriend:
                        await _friendsCommunicationService.AcceptInvitationAsync(userId, "User Profile", childContext, StopToken);
                        break;

                    default:
                        // Any button type without a case above throws here.
                        throw new ArgumentOutOfRangeException($"Cannot handle a button of type {type}");
                }
            }
        }

        private void OnSelectFlagClicked()
        {
            // With the profile feature active, a flag click opens the full edit-profile popup;
            // otherwise it opens only the country selector.
            if (_bingoSocialNetworkSettings.IsProfileFeatureActive)
            {
                OpenEditProfile();
            }
            else
            {
                SelectFlag();
            }
        }

        private async void OnJoinEliteClicked()
        {
            // The handler is detached while the command runs, so extra clicks are ignored until it
            // finishes.
            _view.JoinEliteClicked -= OnJoinEliteClicked;
            await _triggerFeatureWithSocialLoginCommand.ExecuteAsync(this, PredefinedTriggeringParams.JoinElite, LoginSource.UserInfoTab);
            _view.JoinEliteClicked += OnJoinEliteClicked;
        }

        private void OnFriendsEventTriggered(BsnFriendsEventType eventType, string userId)
        {
            // Ignores every event unless a friend is shown and the event's user id matches the
            // shown user. In current-user mode nothing changes.
            if (_inventoryInfo.Mode != InventoryMode.Friend || _inventoryInfo.UserId != userId)
            {
                return;
            }

            switch (eventType)
            {
                // Only Added and Unfriended bubble a friendship change; the invitation cases
                // update the shared InventoryInfo only.
                case BsnFriendsEventType.Added:
                    DispatchBubblingEvent(new FriendshipStatusChangedEvent(true));
                    _inventoryInfo.Relations = GetRelation(true);
                    _inventoryInfo.InvitationStatus = FriendsCenterInvitationStatus.None;
                    break;

                case BsnFriendsEventType.InvitationPending:
                    _inventoryInfo.Relations = GetRelation(false);
                    _inventoryInfo.InvitationStatus = FriendsCenterInvitationStatus.Pending;
                    break;

                case BsnFriendsEventType.InvitationSent:
                    _inventoryInfo.Relations = GetRelation(false);
                    _inventoryInfo.InvitationStatus = FriendsCenterInvitationStatus.Sent;
                    break;

                case BsnFriendsEventType.InvitationDeclined:
                    _inventoryInfo.Relations = GetRelation(false);
                    _inventoryInfo.InvitationStatus = FriendsCenterInvitationStatus.None;
                    break;

                case BsnFriendsEventType.Unfriended:
                    DispatchBubblingEvent(new FriendshipStatusChangedEvent(false));
                    _inventoryInfo.Relations = GetRelation(false);
                    _inventoryInfo.InvitationStatus = FriendsCenterInvitationStatus.None;
                    break;
            }

            // Rebuilds the layout from the state just written. Example: InvitationSent for the
            // shown friend sets a non-friend relation with status Sent, so SetInvitationSentLayout
            // is used. Event types not listed leave the state alone but still rebuild.
            SetupSocialNetworkControls();
        }

        private FriendsCenterRelationsModel GetRelation(bool isBsnFriend)
        {
            // Gives an empty list of social networks, so the model carries only the in-game
            // friendship flag.
            return new FriendsCenterRelationsModel(new List<SocialNetworkType>(0), isBsnFriend);
        }

        private void ShowElite()
        {
            // Runs the full layout choice again, which with an active subscription picks the
            // connect submenu or no connect button and adds the Elite status.
            SetupControls();
        }

        private void ShowJoinElite()
        {
            // Deactivation sets the Join Elite layout directly, without checking
            // JoinEliteSupported or login support as SetupControls does.
            _view.WithJoinElite();
        }

        private void OnPrivacyChanged(Privacy privacy)
        {
            ChangePrivacy(privacy);
        }

        private async void OnConnectClicked()
        {
            // The popup gets its own view context on the Canvas, disposed once the popup's task
            // finishes.
            using (IViewContext viewContext = _viewContextFactory.Invoke(Canvas, nameof(UserInfoTabController)))
            {
                await _createControllerCommand.CreateAndAddControllerAsync<LinkModePopupController, LoginModePopupControllerParameters, Unit>(
                    this, new LoginModePopupControllerParameters(LoginData.Create(LoginSource.Inventory)), viewContext: viewContext);
            }
        }

        private void OnBadgeClicked(AchievementBadgeProfileViewModel viewModel)
        {
            // Album badges open the album and Chef badges open the restaurant, both by the badge's
            // TargetId; other badge types do nothing.
            switch (viewModel.Type)
            {
                case AchievementBadgeType.Album:
                    DispatchBubblingEvent(new BB.Features.Events.OpenAlbumEvent(viewModel.TargetId));
                    break;

                case AchievementBadgeType.Chef:
                    DispatchBubblingEvent(new BB.Features.Events.OpenChefEvent(
                        new ChefLinkAction(ChefLink.OpenRestaurant, viewModel.TargetId, -1, -1, FunctionalityType.Default, ChefLeaderBoardTabType.Unknown, BannersPanelTabType.Unknown),
                        ChefOpenSource.Inventory));
                    break;
            }
        }

        private void SetupControls()
        {
            // Choice for the current user: with any login supported, Join Elite supported and no
            // active subscription, both Join Elite and the connect submenu are shown. Any other
            // case with login shows the connect submenu only. Without login, Join Elite alone is
            // shown if supported and not subscribed; otherwise no connect button.
            if (_inventoryInfo.Mode == InventoryMode.CurrentUser)
            {
                bool isEliteSubscriptionActive = _eliteSubscriptionFacade.IsSubscriptionActive;

                if (_loginInfoProvider.AnyLoginSupported)
                {
                    if (JoinEliteSupported && !isEliteSubscriptionActive)
                    {
                        _view.WithJoinEliteAndConnectSubmenu();
                    }
                    else
                    {
                        _view.WithConnectSubmenu();
                    }
                }
                else if (JoinEliteSupported &&
                    !isEliteSubscriptionActive)
                {
                    _view.WithJoinElite();
                }
                else
                {
                    _view.WithNoConnectButton();
                }

                // Added on top of the layout chosen above. With an active subscription, the chosen
                // layout never includes Join Elite.
                if (isEliteSubscriptionActive)
                {
                    _view.WithEliteStatus();
                }
            }
        }

        private int GetCompletedRooms()
        {
            // Counts the cities the checker marks as completed. An empty repository gives zero.
            return _citiesRepository.List().Count(c => _cityCompleteChecker.IsCompleted(c.Id));
        }

        private async void SelectFlag()
        {
            // Uses a new view context on the Canvas, disposed once the country selector finishes.
            using (IViewContext viewContext = _viewContextFactory(Canvas, nameof(UserInfoTabController)))
            {
                var userProfile = _gameSession.UserProfile;
                // The old flag is read before the selector runs and compared with a read from the
                // same profile object afterwards. The view is only updated when the two differ.
                var oldFlag = userProfile.Flag;

                await _createControllerCommand.CreateAndAddControllerAsync<SelectCountryController, Unit>(this, viewContext: viewContext);

                var currentFlag = userProfile.Flag;

                if (oldFlag != currentFlag)
                {
                    _view.SetFlag(currentFlag);
                }
            }
        }

        private void ChangePrivacy(Privacy privacy)
        {
            _view.SetPrivacy(privacy);
            // The view updates first, then the change bubbles to parent controllers.
            DispatchBubblingEvent(new PrivacyChangedEvent(privacy));
        }

        private void SetupSocialNetworkControls()
        {
            UserProfileModel userInfo = _gameSession.UserProfile;
            FriendsCenterRelationsModel relations = _inventoryInfo.Relations;

            // Friendship is checked first; the invitation status is used only for non-friends.
            if (relations.IsFriend)
            {
                // Unfriend is allowed in three cases: only internal friends are active, Facebook
                // features are disabled, or the user is not a Facebook friend. With Facebook
                // features on, a Facebook friend cannot be unfriended here.
                bool supportUnfriend = _bingoSocialNetworkSettings.IsOnlyInternalFriendsFeatureActive ||
                    _bingoSocialNetworkSettings.IsFacebookFeaturesDisabled ||
                    !relations.IsFacebookFriend;

                _view.SetFriendLayout(supportUnfriend);
                return;
            }

            switch (_inventoryInfo.InvitationStatus)
            {
                case FriendsCenterInvitationStatus.None:
                    _view.SetNoneFriendLayout();
                    break;

                case FriendsCenterInvitationStatus.Pending:
                    // The name shown comes from the session profile and is limited by the
                    // configured maximum user name length.
                    _view.SetPendingInvitationLayout(userInfo.UserName, _inventoryInfo.Config.UserNameMaxLength);
                    break;

                case FriendsCenterInvitationStatus.Sent:
                    _view.SetInvitationSentLayout();
                    break;

                default:
                    // Any invitation status without a case above throws, so a new status value
                    // needs a case here.
                    throw new ArgumentOutOfRangeException($"Unknow invitation status {_inventoryInfo.InvitationStatus}");
            }
        }
    }
}
