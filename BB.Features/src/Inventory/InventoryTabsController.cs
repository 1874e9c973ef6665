/*
 * Drives the tabbed inventory popup by mapping each InventoryTab key to a child tab controller
 * rendered into the popup's tab placeholder, and switching tabs in response to popup button clicks
 * and events bubbling up from the tabs. The constructor stores dependencies and the Parameters
 * values. OnInitialize builds the avatar preview and may add an album tab. OnStart activates the
 * initial tab, subscribes to popup clicks and attaches the avatar, and OnStop undoes the
 * subscriptions and the attachment. The city postcards button switches between the postcards list
 * and the collection items view according to _isCollectionItemsTabVisible, which the show and hide
 * collection items events update.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Controllers.MultiTab;
using BB.Features.Albums.Common;
using BB.Features.Bsn;
using BB.Features.Communication;
using BB.Features.Events;
using BB.Features.Inventory.AvatarFrames;
using BB.Features.Inventory.CityPostcards;
using BB.Features.Inventory.CollectionItems;
using BB.Features.Inventory.CustomDaubers;
using BB.Features.Inventory.Events;
using BB.Features.Inventory.UserInfo;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;
using BB.Features.User.Models;
using Monosyne;

namespace BB.Features.Inventory
{
    public class InventoryTabsController : MultiTabControllerWithResultBase<InventoryTab>
    {
        /// <summary>
        /// Values supplied by whoever opens the inventory: the popup to drive, the first tab to
        /// show, and the city and tier used when building the city postcards and collection items
        /// tabs.
        /// </summary>
        public class Parameters
        {
            public IInventoryPopup Popup;
            public InventoryTab InitialTab;
            public int CityId;
            public int TierNumber;
        }

        /// <summary>
        /// Default controller type for each tab key, used by GetControllerBuilder. CityPostcards is
        /// built before this lookup is reached, and CollectionItems has no entry, so it must keep
        /// its own branch there. Any other key missing here would make the indexer throw
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<InventoryTab, Type> TabKeyToControllerTypeMapper = new Dictionary<InventoryTab, Type>
        {
            { InventoryTab.UserInfo, typeof(UserInfoTabController) },
            { InventoryTab.CityPostcards, typeof(CityPostcardsTabController) },
            { InventoryTab.CustomDaubers, typeof(CustomDaubersTabController) },
            { InventoryTab.AvatarFrames, typeof(AvatarFramesTabController) },
            { InventoryTab.UserAchievements, typeof(Achievements.User.UserAchievementsTabController) },
            { InventoryTab.FriendAchievements, typeof(Achievements.Friend.FriendAchievementsTabController) }
        };

        private readonly IControllerFactory _controllerFactory;
        private readonly IUserAvatarViewModelFactory _userAvatarViewModelFactory;
        private readonly IUserAvatarViewFactory _userAvatarViewFactory;
        private readonly InventoryInfo _inventoryInfo;
        private readonly IAlbumResourcesPathResolver _albumResourcesPathResolver;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly GameSession _gameSession;

        private readonly IInventoryPopup _popup;
        private readonly InventoryTab _initialTab;
        /// <summary>
        /// Created in OnInitialize, attached in OnStart, detached in OnStop and disposed in
        /// OnDisposeInternal.
        /// </summary>
        private IUserAvatarView _userAvatarView;

        /// <summary>
        /// True while the city postcards button should open collection items instead of the
        /// postcards list.
        /// </summary>
        private bool _isCollectionItemsTabVisible;
        /// <summary>
        /// Not readonly, unlike the other parameters: a ShowCollectionItemsEvent replaces it before
        /// the collection items tab is activated, so the next builder receives the new city.
        /// </summary>
        private int _cityId;
        private readonly int _tierNumber;

        public InventoryTabsController(
            IControllerFactory controllerFactory,
            IUserAvatarViewModelFactory userAvatarViewModelFactory,
            IUserAvatarViewFactory userAvatarViewFactory,
            IGameSessionProvider gameSessionProvider,
            InventoryInfo inventoryInfo,
            Albums.Common.IAlbumResourcesPathResolver albumResourcesPathResolver,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            Parameters parameters)
            : base(new InventoryTabConfigurationsProvider())
        {
            _controllerFactory = controllerFactory;
            _userAvatarViewModelFactory = userAvatarViewModelFactory;
            _userAvatarViewFactory = userAvatarViewFactory;
            _inventoryInfo = inventoryInfo;
            _albumResourcesPathResolver = albumResourcesPathResolver;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _gameSession = gameSessionProvider.GameSession;
            _popup = parameters.Popup;
            _initialTab = parameters.InitialTab;
            _cityId = parameters.CityId;
            _tierNumber = parameters.TierNumber;
        }

        protected override void OnInitialize()
        {
            // Sized to the placeholder's bounding rectangle so the view fills the slot it is added
            // to in OnStart.
            _userAvatarView = _userAvatarViewFactory.Create(_popup.UserAvatarPlaceholder.BoundingRect.Size());
            _userAvatarView.ViewModel = GetAvatarViewModel();
            // Opening directly on collection items makes the postcards button keep returning there
            // rather than to the postcards list.
            _isCollectionItemsTabVisible = _initialTab == InventoryTab.CollectionItems;

            AddAlbumTab();
        }

        protected override void OnStart()
        {
            // The initial tab is activated before the click handlers are subscribed.
            ActivateInitialTab(_initialTab);

            _popup.UserInfoClicked += OnUserInfoClicked;
            _popup.CityPostcardsClicked += OnCityPostcardsClicked;
            _popup.CustomDaubersClicked += OnCustomDaubersClicked;
            _popup.AvatarFramesClicked += OnAvatarFramesClicked;
            _popup.AchievementsClicked += OnAchievementsClicked;
            _popup.AlbumClicked += OnAlbumClicked;

            _popup.UserAvatarPlaceholder.AddChild(_userAvatarView);

            // The popup is locked only when all three conditions hold: friend mode, the new
            // friends center is enabled, and the session's user profile is private. The initial
            // tab above has already been activated in every case.
            if (_bingoSocialNetworkSettings.IsNewFriendsCenterFeatureEnabled &&
                _inventoryInfo.Mode == InventoryMode.Friend && _gameSession.UserProfile.IsPrivate)
            {
                _popup.LockInventory();
            }
        }

        /// <summary>
        /// Show and hide collection items events are consumed here and return true without calling
        /// the base. An avatar frame change updates the preview and returns false, also without the
        /// base. An avatar change rebuilds the view model and then falls through to the base
        /// handler, as unmatched events do.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case ShowCollectionItemsEvent showCollectionItemsEvent:
                    OnShowCollectionItems(showCollectionItemsEvent.CityId);
                    return true;

                case HideCollectionItemsEvent _:
                    OnHideCollectionsItems();
                    return true;

                case AvatarFrameChangedEvent avatarFrameChangedEvent:
                    // This factory overload takes only the new frame id.
                    _userAvatarView.ViewModel = _userAvatarViewModelFactory.Create(avatarFrameChangedEvent.AvatarFrameId);
                    return false;

                case UserAvatarChangedEvent _:
                    _userAvatarView.ViewModel = _userAvatarViewModelFactory.Create();
                    break;
            }

            return base.HandleEvent(e);
        }

        protected override void OnStop()
        {
            // Mirrors OnStart exactly; without these removals, a controller started again would
            // run each click handler once per start.
            _popup.UserInfoClicked -= OnUserInfoClicked;
            _popup.CityPostcardsClicked -= OnCityPostcardsClicked;
            _popup.CustomDaubersClicked -= OnCustomDaubersClicked;
            _popup.AvatarFramesClicked -= OnAvatarFramesClicked;
            _popup.AchievementsClicked -= OnAchievementsClicked;
            _popup.AlbumClicked -= OnAlbumClicked;

            _popup.UserAvatarPlaceholder.RemoveChild(_userAvatarView);
        }

        protected override void OnDisposeInternal()
        {
            _userAvatarView.Dispose();
        }

        /// <summary>
        /// Every builder is bound to this controller's ViewContext and renders into the popup's
        /// TabPlaceholder. isInitial is not read.
        /// </summary>
        protected override IControllerBuilder GetControllerBuilder(InventoryTab tabKey, bool isInitial)
        {
            if (tabKey == InventoryTab.CityPostcards)
            {
                // Reads _cityId when the tab is built, so it uses the last city set by
                // OnShowCollectionItems or the constructor.
                var args = new CityPostcardsTabController.Parameters(_cityId);
                return _controllerFactory.CreateEx<CityPostcardsTabController, CityPostcardsTabController.Parameters>(args).WithContext(ViewContext).WithCanvas(_popup.TabPlaceholder);
            }

            if (tabKey == InventoryTab.CollectionItems)
            {
                // Besides the current city, the collection items tab receives the session and the
                // tier number fixed at construction.
                var args = new CollectionItemsTabController.Parameters(_cityId, _gameSession, _tierNumber);
                return _controllerFactory.CreateEx<CollectionItemsTabController, CollectionItemsTabController.Parameters>(args).WithContext(ViewContext).WithCanvas(_popup.TabPlaceholder);
            }

            return _controllerFactory
                .CreateExByType<ControllerBase>(TabKeyToControllerTypeMapper[tabKey])
                .WithContext(ViewContext)
                .WithCanvas(_popup.TabPlaceholder);
        }

        /// <summary>
        /// Keeps the popup's selected-tab state in sync and informs ancestor controllers through a
        /// bubbling InventoryTabActivated event.
        /// </summary>
        protected override void OnTabActivated(InventoryTab tabKey)
        {
            _popup.InventoryTab = tabKey;
            DispatchBubblingEvent(new InventoryTabActivated(tabKey));
        }

        /// <summary>
        /// The click handlers are async void because the popup events return nothing, so the popup
        /// does not wait for the tab activation.
        /// </summary>
        private async void OnUserInfoClicked()
        {
            await ActivateUserInfoTabAsync();
        }

        /// <summary>
        /// Reopens whichever of the two city views was shown last: collection items while the flag
        /// is set, otherwise the postcards list.
        /// </summary>
        private async void OnCityPostcardsClicked()
        {
            if (_isCollectionItemsTabVisible)
            {
                await ActivateCollectionItemsTabAsync();
            }
            else
            {
                await ActivateCityPostcardsTabAsync();
            }
        }

        /// <summary>
        /// The flag is set only after activation finishes, so a postcards click during the
        /// activation still opens the postcards list.
        /// </summary>
        private async void OnShowCollectionItems(int cityId)
        {
            _cityId = cityId;
            await ActivateCollectionItemsTabAsync();
            _isCollectionItemsTabVisible = true;
        }

        /// <summary>
        /// Same ordering as above: the flag is cleared only once the postcards list has been
        /// activated.
        /// </summary>
        private async void OnHideCollectionsItems()
        {
            await ActivateCityPostcardsTabAsync();
            _isCollectionItemsTabVisible = false;
        }

        private async void OnCustomDaubersClicked()
        {
            await ActivateCustomDaubersAsync();
        }

        private async void OnAvatarFramesClicked()
        {
            await ActivateAvatarFramesAsync();
        }

        /// <summary>
        /// User mode opens the user's own achievements; any other mode opens the friend
        /// achievements tab.
        /// </summary>
        private async void OnAchievementsClicked()
        {
            if (_inventoryInfo.Mode == InventoryMode.User)
            {
                await ActivateUserAchievementsAsync();
            }
            else
            {
                await ActivateFriendAchievementsAsync();
            }
        }

        private void OnAlbumClicked()
        {
            // ProfileTab is read without a null check; AddAlbumTab adds the album tab only when it
            // is non-null.
            DispatchBubblingEvent(new OpenAlbumEvent(_gameSession.AlbumsInfo.Visibility.ProfileTab.AlbumId));
        }

        /// <summary>
        /// Each of these wrappers passes one fixed key to the base class's ActivateTabAsync.
        /// </summary>
        private Task ActivateUserInfoTabAsync()
        {
            return ActivateTabAsync(InventoryTab.UserInfo);
        }

        private Task ActivateCityPostcardsTabAsync()
        {
            return ActivateTabAsync(InventoryTab.CityPostcards);
        }

        private Task ActivateCollectionItemsTabAsync()
        {
            return ActivateTabAsync(InventoryTab.CollectionItems);
        }

        private Task ActivateCustomDaubersAsync()
        {
            return ActivateTabAsync(InventoryTab.CustomDaubers);
        }

        private Task ActivateAvatarFramesAsync()
        {
            return ActivateTabAsync(InventoryTab.AvatarFrames);
        }

        private Task ActivateUserAchievementsAsync()
        {
            return ActivateTabAsync(InventoryTab.UserAchievements);
        }

        private Task ActivateFriendAchievementsAsync()
        {
            return ActivateTabAsync(InventoryTab.FriendAchievements);
        }

        private void AddAlbumTab()
        {
            // The album tab appears only in friend mode and only when the session has a profile
            // album. Its content path is resolved from that album's id.
            if (_inventoryInfo.Mode == InventoryMode.Friend && _gameSession.AlbumsInfo.Visibility.ProfileTab != null)
            {
                _popup.AddAlbumTab(_albumResourcesPathResolver.GetInventoryTabContentPath(_gameSession.AlbumsInfo.Visibility.ProfileTab.AlbumId));
            }
        }

        private UserAvatarViewModel GetAvatarViewModel()
        {
            // Indication flags combine bitwise. With a sync phase enabled and Facebook features
            // not disabled, the result is BbIcon | SocialIcon; with neither, it stays None.
            if (_inventoryInfo.IsFriend)
            {
                UserAvatarIndicationType indicationType = UserAvatarIndicationType.None;

                if (_bingoSocialNetworkSettings.IsAnyFriendsSyncPhaseEnabled)
                {
                    indicationType |= UserAvatarIndicationType.BbIcon;
                }

                if (!_bingoSocialNetworkSettings.IsFacebookFeaturesDisabled)
                {
                    indicationType |= UserAvatarIndicationType.SocialIcon;
                }

                return _userAvatarViewModelFactory.Create(
                    _gameSession.UserProfile.Avatar,
                    _gameSession.UserInventory.FrameId,
                    _inventoryInfo.Relations.ToIndicationModel(indicationType),
                    _gameSession.UserProfile.UserId);
            }

            // Outside friend mode there is no relation indication: just the session's avatar,
            // frame and user id.
            return _userAvatarViewModelFactory.Create(_gameSession.UserProfile.Avatar, _gameSession.UserInventory.FrameId, _gameSession.UserProfile.UserId);
        }
    }
}
