/*
 * Builds and drives the side menu panel. OnInitialize creates the view from a resolved path and
 * fills in the parts that stay fixed for the controller's life; OnStart wires view and service
 * events, and OnStop and OnDispose undo them in two stages. The panel opens on an
 * OpenSideMenuEvent: ShowMenu refreshes live values and awaits the popup, and HandleResultAsync
 * turns the chosen MenuPanelResult into a command, a bubbling event or a map switch. Toggle
 * changes flow from the view into sound, fullscreen, notification and CCPA settings, and each
 * change is reported by SendTogglesStatusInstrumentation, while _handlingCcpaToggleSwitched links
 * a CCPA popup opened from the menu to the acceptance callback that arrives while it is open.
 */
using System;
using System.Threading.Tasks;
using BB.App.Analytics;
using BB.App.Login.Views.Logout;
using BB.App.Map;
using BB.App.Map.Events;
using BB.Assets;
using Core;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Environment;
using BB.Features.About.Commands;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.BingoPoints;
using BB.Features.BingoPoints.BingoPointsService;
using BB.Features.Bsn;
using BB.Features.Bsn.Notifications;
using BB.Features.City;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Community.Analytics;
using BB.Features.Community.Commands;
using BB.Features.DailyTournaments;
using BB.Features.Events.SidePanelEvents;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Icon;
using BB.Features.InGameNotifications;
using BB.Features.Inventory;
using BB.Features.Login;
using BB.Features.Login.Common;
using BB.Features.Models.Bonus.BingoPoints;
using BB.Features.Session;
using BB.Features.Settings;
using BB.Features.SlotsNewLocation;
using BB.Features.Support;
using BB.Features.User.Avatar;
using BB.Features.User.Inventory.Experience;
using BB.Features.User.Models;
using BB.Features.Utils;
using BB.Features.VideoAds.Ccpa.Analytics;
using BB.Features.VideoAds.Ccpa.Common;
using BB.Features.VipChat.Infrastructure;
using BB.Logging;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Ioc;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.App.Panels.Side.Menu
{
    /// <summary>
    /// Owns one IMenuPanelView for its whole life and reuses it for every opening of the menu,
    /// rather than building a new view for each opening.
    /// </summary>
    public class MenuPanelController : ControllerBase
    {
        /// <summary>
        /// All dependencies are only stored here and nothing is called, so the view does not exist
        /// until OnInitialize runs.
        /// </summary>
        public MenuPanelController(
            IUiFactory uiFactory,
            GameSession session,
            IDeviceInfo deviceInfo,
            IExperienceEventProducer experienceEventProducer,
            SoundSettings soundSettings,
            IOpenSupportPageCommand openSupportPageCommand,
            IFullScreen fullScreen,
            IShowPopupCommand showPopupCommand,
            IUserAvatarViewModelFactory userAvatarViewModelFactory,
            IGiftsCounterService giftsCounterService,
            ITournamentStateProvider tournamentStateProvider,
            ITournamentCounter tournamentCounter,
            ISessionEventAggregator sessionEventAggregator,
            IGameSettings gameSettings,
            ICitiesRepository citiesRepository,
            ISendLogsCommand sendLogsCommand,
            IInGameNotificationsFacade inGameNotificationsFacade,
            Parameters parameters,
            IOpenUserInventoryCommand openUserInventoryCommand,
            IOpenAboutPopupCommand openAboutPopupCommand,
            IGiftCenterSettings giftCenterSettings,
            IBingoPointsService bingoPointsService,
            IMenuPanelPathResolver menuPanelPathResolver,
            ICreateControllerCommand createControllerCommand,
            IVipChatStateProvider vipChatStateProvider,
            ILoginInfoProvider loginInfoProvider,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            ICcpaFacade ccpaFacade,
            ICcpaSettings ccpaSettings,
            IBsnNotificationsSettings bsnNotificationsSettings,
            IGameInstrumentationFacade gameInstrumentationFacade,
            AuthenticatedSession authenticatedSession,
            ICcpaAnalytics ccpaAnalytics,
            IMenuPanelAnalytics menuPanelAnalytics,
            IOpenCommunityPopupCommand openOpenCommunityPopupCommand,
            ICommunityPopupAnalytics communityPopupAnalytics,
            IMapSettings mapSettings,
            MapEventAggregator mapEventAggregator,
            ISceneHolder sceneHolder,
            IShowSlotsNewLocationTooltipCommand showSlotsNewLocationTooltipCommand,
            ISlotsNewLocationTooltipSettings slotsTooltipSettings,
            IBingoPointsSettings bingoPointsSettings)
        {
            _uiFactory = uiFactory;
            _session = session;
            _deviceInfo = deviceInfo;
            _experienceEventProducer = experienceEventProducer;
            _soundSettings = soundSettings;
            _openSupportPageCommand = openSupportPageCommand;
            _fullScreen = fullScreen;
            _showPopupCommand = showPopupCommand;
            _userAvatarViewModelFactory = userAvatarViewModelFactory;
            _giftsCounterService = giftsCounterService;
            _tournamentStateProvider = tournamentStateProvider;
            _tournamentCounter = tournamentCounter;
            _sessionEventAggregator = sessionEventAggregator;
            _gameSettings = gameSettings;
            _citiesRepository = citiesRepository;
            _parameters = parameters;
            _sendLogsCommand = sendLogsCommand;
            _inGameNotificationsFacade = inGameNotificationsFacade;
            _openUserInventoryCommand = openUserInventoryCommand;
            _openAboutPopupCommand = openAboutPopupCommand;
            _giftCenterSettings = giftCenterSettings;
            _bingoPointsService = bingoPointsService;
            _menuPanelPathResolver = menuPanelPathResolver;
            _createControllerCommand = createControllerCommand;
            _vipChatStateProvider = vipChatStateProvider;
            _loginInfoProvider = loginInfoProvider;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _ccpaFacade = ccpaFacade;
            _ccpaSettings = ccpaSettings;
            _bsnNotificationsSettings = bsnNotificationsSettings;
            _gameInstrumentationFacade = gameInstrumentationFacade;
            _authenticatedSession = authenticatedSession;
            _ccpaAnalytics = ccpaAnalytics;
            _menuPanelAnalytics = menuPanelAnalytics;
            _openCommunityPopupCommand = openOpenCommunityPopupCommand;
            _communityPopupAnalytics = communityPopupAnalytics;
            _mapSettings = mapSettings;
            _mapEventAggregator = mapEventAggregator;
            _sceneHolder = sceneHolder;
            _showSlotsNewLocationTooltipCommand = showSlotsNewLocationTooltipCommand;
            _slotsTooltipSettings = slotsTooltipSettings;
            _bingoPointsSettings = bingoPointsSettings;
        }

        /// <summary>
        /// Runs before OnStart and creates _menuPanelPopup, which every handler below dereferences.
        /// The fluent With* calls set the user id, the version string and the three sound
        /// checkboxes from the current settings.
        /// </summary>
        protected override void OnInitialize()
        {
            UserProfileModel userProfileModel = _session.UserProfile;

            _menuPanelPopup = _uiFactory
                .Create<IMenuPanelView>(_menuPanelPathResolver.GetMenuPanelViewPath())
                .WithUserId(userProfileModel.UserId)
                .WithVersion(_deviceInfo.GetFullVersion())
                .WithVoiceEnabled(_soundSettings.VoiceEnabled)
                .WithMusicEnabled(_soundSettings.MusicEnabled)
                .WithSoundEnabled(_soundSettings.SoundEnabled);

            // These subscriptions keep the checkboxes in step with settings changed elsewhere.
            // Unlike the view events, they stay attached from initialisation until OnDispose, so
            // the view still tracks settings while the controller is stopped.
            _soundSettings.VoiceEnabled.ValueChanged += OnVoiceCheckboxStateChange;
            _soundSettings.MusicEnabled.ValueChanged += OnMusicCheckboxStateChange;
            _soundSettings.SoundEnabled.ValueChanged += OnSoundCheckboxStateChange;

            // The friend-request notification toggle is configured only when the social network
            // notifications feature is active; otherwise this call is skipped.
            if (_bingoSocialNetworkSettings.IsNotificationsFeatureActive)
            {
                _menuPanelPopup.WithFriendRequestNotificationEnabled(_bsnNotificationsSettings.InviteNotificationEnabled);
            }

            // The tournament item is decided first; SetupMenuPanelItems then sets the mode,
            // return-to-map, fullscreen, logout, gift center and personalized ads items.
            WithDailyTournament();
            SetupMenuPanelItems();
        }

        /// <summary>
        /// Wires view clicks and service notifications; each subscription made here is undone in
        /// OnStop.
        /// </summary>
        protected override void OnStart()
        {
            _menuPanelPopup.LogoutClicked += OnLogoutClicked;
            _menuPanelPopup.FullscreenSettingChanged += OnFullscreenSettingChanged;
            _menuPanelPopup.VoiceSettingChanged += OnVoiceSettingChanged;
            _menuPanelPopup.MusicSettingChanged += OnMusicSettingChanged;
            _menuPanelPopup.SoundSettingChanged += OnSoundSettingChanged;
            _menuPanelPopup.FriendRequestNotificationSettingChanged += OnFriendRequestNotificationSettingChanged;
            _menuPanelPopup.SupportClicked += OnSupportClicked;
            _menuPanelPopup.SecretClicked += OnSecretClicked;
            _menuPanelPopup.PanelShowed += OnPanelShowed;
            _menuPanelPopup.PersonalizedAdsToggleOffClicked += OnPersonalizedAdsToggleOffClicked;
            _experienceEventProducer.ExperienceChanged += OnExperienceChanged;
            _experienceEventProducer.LevelChanged += OnLevelChanged;
            _fullScreen.ModeChanged += FullScreenOnModeChanged;
            _vipChatStateProvider.AvailabilityChanged += OnVipChatAvailabilityChanged;
            _ccpaFacade.CcpaEventAggregator.ActualizeUiCcpaAcceptanceValueRequested.Subscribe(OnCcpaAcceptanceChanged);
            _ccpaFacade.CcpaEventAggregator.FeatureAvailabilityChanged.Subscribe(OnCcpaFeatureEnabledChanged);
            // The view method is subscribed directly as a method group; the matching -= in OnStop
            // removes it because delegates built from the same target instance and method compare
            // equal.
            _giftsCounterService.GiftsCountUpdated += _menuPanelPopup.WithGiftCount;

            // Both updates run once after subscribing, so the view shows VIP chat availability and
            // the level as they stand now, and later changes arrive through the handlers above.
            UpdateVipChatState();
            UpdateLevelState(_session.UserInventory.LevelInfo);
        }

        /// <summary>
        /// Detaches everything OnStart attached, starting with the CCPA aggregator handlers; the
        /// sound-setting handlers and the view itself are left for OnDispose.
        /// </summary>
        protected override void OnStop()
        {
            _ccpaFacade.CcpaEventAggregator.FeatureAvailabilityChanged.Unsubscribe(OnCcpaFeatureEnabledChanged);
            _ccpaFacade.CcpaEventAggregator.ActualizeUiCcpaAcceptanceValueRequested.Unsubscribe(OnCcpaAcceptanceChanged);

            _menuPanelPopup.LogoutClicked -= OnLogoutClicked;
            _menuPanelPopup.FullscreenSettingChanged -= OnFullscreenSettingChanged;
            _menuPanelPopup.VoiceSettingChanged -= OnVoiceSettingChanged;
            _menuPanelPopup.MusicSettingChanged -= OnMusicSettingChanged;
            _menuPanelPopup.SoundSettingChanged -= OnSoundSettingChanged;
            _menuPanelPopup.FriendRequestNotificationSettingChanged -= OnFriendRequestNotificationSettingChanged;
            _menuPanelPopup.SupportClicked -= OnSupportClicked;
            _menuPanelPopup.SecretClicked -= OnSecretClicked;
            _menuPanelPopup.PanelShowed -= OnPanelShowed;
            _menuPanelPopup.PersonalizedAdsToggleOffClicked -= OnPersonalizedAdsToggleOffClicked;
            _experienceEventProducer.ExperienceChanged -= OnExperienceChanged;
            _experienceEventProducer.LevelChanged -= OnLevelChanged;
            _fullScreen.ModeChanged -= FullScreenOnModeChanged;
            _vipChatStateProvider.AvailabilityChanged -= OnVipChatAvailabilityChanged;
            _giftsCounterService.GiftsCountUpdated -= _menuPanelPopup.WithGiftCount;
        }

        /// <summary>
        /// Releases the view created in OnInitialize and removes the three settings subscriptions
        /// made there, ending the lifetime that spans from initialisation to disposal.
        /// </summary>
        protected override void OnDispose()
        {
            _menuPanelPopup.Dispose();

            _soundSettings.VoiceEnabled.ValueChanged -= OnVoiceCheckboxStateChange;
            _soundSettings.MusicEnabled.ValueChanged -= OnMusicCheckboxStateChange;
            _soundSettings.SoundEnabled.ValueChanged -= OnSoundCheckboxStateChange;
        }

        /// <summary>
        /// A CloseMenuPanelEvent closes the popup but is not consumed: it falls through the switch
        /// and reaches base.HandleEvent. OpenSideMenuEvent and ChangeRoomNameEvent are consumed by
        /// returning true, and every other event goes to the base class.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is CloseMenuPanelEvent)
            {
                // Closed has no case in HandleResultAsync, so if this result reaches ShowMenu no
                // further action follows.
                _menuPanelPopup.DoClose(MenuPanelResult.Closed);
            }

            switch (e)
            {
                case OpenSideMenuEvent _:
                    ShowMenu();
                    return true;
                case ChangeRoomNameEvent roomEvent:
                    SetRoomName(roomEvent.RoomName);
                    return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// This handler is async void because it is an event handler. The child view context is
        /// disposed when the method exits, after the awaited popup. Only LogoutPopupResult.Accepted
        /// on a completed operation raises CloseSession; any other result, or an operation that did
        /// not complete, leaves the session open.
        /// </summary>
        private async void OnLogoutClicked()
        {
            using var context = ViewContext.CreateChild();
            OperationResult<LogoutPopupResult> result =
                await _showPopupCommand.CreateAndShowPopupAsync<ILogoutPopup, LogoutPopupResult>(context, StopToken);

            if (result.IsCompleted)
            {
                switch (result.Result)
                {
                    case LogoutPopupResult.Accepted:
                        _sessionEventAggregator.CloseSession.Raise(Reason.LogoutRequested("Logout button was clicked"));
                        break;
                }
            }
        }

        /// <summary>
        /// Each setting handler writes the new value first and reports afterwards, so the report
        /// reads the updated value. For example, turning fullscreen on while it is available sends
        /// fullscreen_status 1.
        /// </summary>
        private void OnFullscreenSettingChanged(bool isActive)
        {
            _fullScreen.IsEnabled = isActive;
            SendTogglesStatusInstrumentation();
        }

        /// <summary>
        /// Settings-to-view direction: this is called from the ValueChanged subscription made in
        /// OnInitialize, so a change made anywhere is mirrored in the checkbox.
        /// </summary>
        private void OnVoiceCheckboxStateChange(bool isActive)
        {
            _menuPanelPopup.VoiceCheckbox.State = isActive;
        }

        /// <summary>
        /// View-to-settings direction. The music and sound pairs below work the same way: one
        /// handler writes the setting from the view, and the other writes the view from the
        /// setting.
        /// </summary>
        private void OnVoiceSettingChanged(bool isActive)
        {
            _soundSettings.VoiceEnabled.Value = isActive;
            SendTogglesStatusInstrumentation();
        }

        private void OnMusicCheckboxStateChange(bool isActive)
        {
            _menuPanelPopup.MusicCheckbox.State = isActive;
        }

        private void OnMusicSettingChanged(bool isActive)
        {
            _soundSettings.MusicEnabled.Value = isActive;
            SendTogglesStatusInstrumentation();
        }

        private void OnSoundCheckboxStateChange(bool isActive)
        {
            _menuPanelPopup.SoundCheckbox.State = isActive;
        }

        private void OnSoundSettingChanged(bool isActive)
        {
            _soundSettings.SoundEnabled.Value = isActive;
            SendTogglesStatusInstrumentation();
        }

        /// <summary>
        /// Writes the BSN invite notification setting and reports all toggles; this handler is
        /// attached in OnStart whether or not the notifications feature is active.
        /// </summary>
        private void OnFriendRequestNotificationSettingChanged(bool isActive)
        {
            _bsnNotificationsSettings.InviteNotificationEnabled.Value = isActive;
            SendTogglesStatusInstrumentation();
        }

        /// <summary>
        /// The analytics click is sent before the support page opens, so it is recorded even if the
        /// awaited command throws or is cancelled through StopToken.
        /// </summary>
        private async void OnSupportClicked()
        {
            _menuPanelAnalytics.SendSupportButtonClick();
            await _openSupportPageCommand.ExecuteAsync(ViewContext, StopToken);
        }

        /// <summary>
        /// Sends the logs and reports the outcome through in-game notifications, showing the
        /// returned log id on success. The return ends the body, and the two handlers after it are
        /// local functions, which C# allows to be declared below the code that uses them.
        /// </summary>
        private async void OnSecretClicked()
        {
            await _sendLogsCommand.ExecuteAsync(SendLogsSuccessHandler, SendLogsErrorHandler, ViewContext, StopToken);
            return;

            void SendLogsSuccessHandler(string logId) => _inGameNotificationsFacade.ShowLogSentNotification(logId);
            void SendLogsErrorHandler() => _inGameNotificationsFacade.ShowLogNotSentNotification();
        }

        /// <summary>
        /// This handler changes no setting itself; it opens a confirmation popup, and the checkbox
        /// is set by OnCcpaAcceptanceChanged when the CCPA aggregator requests it. The using block
        /// keeps _handlingCcpaToggleSwitched true for the whole awaited popup.
        /// </summary>
        private async void OnPersonalizedAdsToggleOffClicked()
        {
            using (HandlingCcpaToggleSwitchedInProgress())
            {
                _ccpaAnalytics.ReportCcpaToggleClicked();
                await _ccpaFacade.OpenCcpaRefuseConfirmationPopupAsync(this, StopToken);
            }
        }

        /// <summary>
        /// Reads the toggle before overwriting it with the acceptance value, then reports only when
        /// one of the two checks passes. Outside a menu action, with the toggle on and ccpaAccepted
        /// false, the values differ, so a report is sent. During a menu action, with the toggle off
        /// and ccpaAccepted false, the values are equal, so a report is sent. Equal values outside
        /// an action, or differing values during one, send nothing.
        /// </summary>
        private void OnCcpaAcceptanceChanged(bool ccpaAccepted)
        {
            bool personalizedAdsToggleValue = _menuPanelPopup.IsPersonalizedAdsToggleTurnedOn;
            _menuPanelPopup.SetPersonalizedAdsCheckboxState(ccpaAccepted);

            if (IsCcpaValueChangedForProgramToggleSwitching(personalizedAdsToggleValue, ccpaAccepted)
                || IsCcpaValueChangedForManualToggleSwitching(personalizedAdsToggleValue, ccpaAccepted))
            {
                SendTogglesStatusInstrumentation();
            }
        }

        /// <summary>
        /// True only when no menu-started toggle action is in progress and the incoming value
        /// differs from what the view showed.
        /// </summary>
        private bool IsCcpaValueChangedForProgramToggleSwitching(bool personalizedAdsToggleValue, bool ccpaAccepted)
        {
            return !_handlingCcpaToggleSwitched && personalizedAdsToggleValue != ccpaAccepted;
        }

        /// <summary>
        /// True only while a menu-started toggle action is in progress and the incoming value
        /// matches what the view showed before this call.
        /// </summary>
        private bool IsCcpaValueChangedForManualToggleSwitching(bool personalizedAdsToggleValue, bool ccpaAccepted)
        {
            return _handlingCcpaToggleSwitched && personalizedAdsToggleValue == ccpaAccepted;
        }

        /// <summary>
        /// Sets the flag and returns a token that clears it on Dispose. Callers hold the token in a
        /// using block, so the flag is cleared even if the awaited popup throws. Both the
        /// toggle-off click and the toggle-on result case go through here.
        /// </summary>
        private IDisposable HandlingCcpaToggleSwitchedInProgress()
        {
            _handlingCcpaToggleSwitched = true;
            return new DisposableSource(() => _handlingCcpaToggleSwitched = false);
        }

        /// <summary>
        /// Sets the menu items decided once per controller: the mode from _parameters.IsInGame, the
        /// return-to-map button, and the optional fullscreen, logout removal, gift center and
        /// personalized ads items. Only the personalized ads item can change later, through
        /// OnCcpaFeatureEnabledChanged.
        /// </summary>
        private void SetupMenuPanelItems()
        {
            _menuPanelPopup.SetMenuMode(_parameters.IsInGame);
            _menuPanelPopup.ShowReturnToMapButton();

            if (_fullScreen.IsAvailable)
            {
                _menuPanelPopup.WithFullscreen();
            }

            // Logout is removed only when the session reports it as Unavailable; any other
            // AuthFeatureTypes value keeps it.
            if (_authenticatedSession.SupportsLogout == AuthFeatureTypes.Unavailable)
            {
                _menuPanelPopup.WithoutLogout();
            }

            if (_giftCenterSettings.SupportsGiftCenter)
            {
                _menuPanelPopup.WithGiftCenter();
            }

            SetupPersonalizedAdsMenuItemVisibility(_ccpaSettings.IsEnabled);
        }

        /// <summary>
        /// When the feature is enabled, the item is shown with its toggle set from
        /// PrivacyPolicyAccepted; otherwise it is hidden. This runs at initialisation with the
        /// current setting and again on each feature availability change from the CCPA aggregator.
        /// </summary>
        private void SetupPersonalizedAdsMenuItemVisibility(bool ccpaFeatureEnabled)
        {
            if (ccpaFeatureEnabled)
            {
                _menuPanelPopup.ShowPersonalizedAdsMenuItem(_ccpaSettings.PrivacyPolicyAccepted);
            }
            else
            {
                _menuPanelPopup.HidePersonalizedAdsMenuItem();
            }
        }

        private void OnCcpaFeatureEnabledChanged(bool ccpaFeatureEnabled)
        {
            SetupPersonalizedAdsMenuItemVisibility(ccpaFeatureEnabled);
        }

        /// <summary>
        /// When VIP chat is available, this creates a VipChatMessagesIndicationController bound to
        /// the view's unread messages component and adds it as a child sharing this view context.
        /// When chat is unavailable, any existing child is removed and the reference cleared; the
        /// ReferenceEquals test skips removal when none was created.
        /// </summary>
        private void ProcessVipChatMessagesIndication()
        {
            if (IsVipChatAvailable)
            {
                var parameters = new VipChatMessagesIndicationController.Parameters(_menuPanelPopup.UnreadMessagesComponent);
                _vipChatMessagesIndicationController = _createControllerCommand.CreateAndAddController<VipChatMessagesIndicationController, VipChatMessagesIndicationController.Parameters>(this, parameters, viewContext: ViewContext);
            }
            else if (!ReferenceEquals(_vipChatMessagesIndicationController, null))
            {
                RemoveController(_vipChatMessagesIndicationController);
                _vipChatMessagesIndicationController = null;
            }
        }

        /// <summary>
        /// Both arguments are ignored; progress is read fresh from the session inventory each time.
        /// </summary>
        private void OnExperienceChanged(long current, long previous)
        {
            _menuPanelPopup.WithLevelProgress(_session.UserInventory.LevelProgress);
        }

        /// <summary>
        /// Level changes go through UpdateLevelState, which also re-runs the tournament visibility
        /// check.
        /// </summary>
        private void OnLevelChanged(LevelInfoModel current)
        {
            UpdateLevelState(current);
        }

        /// <summary>
        /// Keeps the view's fullscreen toggle in step with mode changes made outside the menu.
        /// </summary>
        private void FullScreenOnModeChanged(bool enabled)
        {
            _menuPanelPopup.WithFullscreenEnabled(enabled);
        }

        private void OnVipChatAvailabilityChanged()
        {
            UpdateVipChatState();
        }

        /// <summary>
        /// Runs each time the view reports the panel shown. The tooltip appears only while the
        /// settings still mark it available, and ShowMenu clears that mark after the popup closes,
        /// so later openings do not show it again.
        /// </summary>
        private async void OnPanelShowed()
        {
            if (_slotsTooltipSettings.IsTooltipAvailable)
            {
                await ShowSlotsNewLocationTooltipAsync();
            }
        }

        /// <summary>
        /// Shows or hides the VIP chat box, then creates or removes the unread indicator to match;
        /// this runs on start and on each availability change.
        /// </summary>
        private void UpdateVipChatState()
        {
            if (IsVipChatAvailable)
            {
                _menuPanelPopup.ShowVipChatBox();
            }
            else
            {
                _menuPanelPopup.HideVipChatBox();
            }

            ProcessVipChatMessagesIndication();
        }

        /// <summary>
        /// In game, in a city whose entry has Tournament set, the item is hidden whatever the
        /// tournament state, and the method returns early; otherwise visibility follows
        /// CanPlayTournament. For example, in game in a tournament city with CanPlayTournament true
        /// gives hidden, while outside a game with CanPlayTournament true gives shown.
        /// </summary>
        private void WithDailyTournament()
        {
            if (_parameters.IsInGame && _citiesRepository.Get(_parameters.CityId).Tournament)
            {
                _menuPanelPopup.HideTournament();
                return;
            }

            if (_tournamentStateProvider.CanPlayTournament)
            {
                _menuPanelPopup.ShowTournament();
            }
            else
            {
                _menuPanelPopup.HideTournament();
            }
        }

        /// <summary>
        /// Handles OpenSideMenuEvent. The menu button is hidden by a diving event before the popup
        /// opens and shown again after it closes, whatever the result. Live values are refreshed on
        /// each opening because the same view instance is reused.
        /// </summary>
        private async void ShowMenu()
        {
            DispatchDivingEvent(HideMenuButtonEvent.Default);

            if (_fullScreen.IsAvailable)
            {
                _menuPanelPopup.WithFullscreenEnabled(_fullScreen.IsEnabled);
            }

            BingoPointsInfo bingoPointsInfo = _bingoPointsService.BingoPointsInfo;

            // Bingo points are shown only when all three conditions hold: the feature is not
            // disabled in its settings, the social network marks it active, and the service has
            // info. For example, a null BingoPointsInfo hides the item even when both flags allow
            // it.
            if (!_bingoPointsSettings.IsFeatureDisabled && _bingoSocialNetworkSettings.IsBingoPointsFeatureActive && bingoPointsInfo != null)
            {
                _menuPanelPopup.WithBingoPoints(bingoPointsInfo);
            }
            else
            {
                _menuPanelPopup.HideBingoPoints();
            }

            _menuPanelPopup.WithGiftCount(_giftsCounterService.Count);
            // The round total is fetched at each opening; the gift count set above is also pushed
            // through GiftsCountUpdated while the controller is started.
            int totalRoundsAvailable = _tournamentCounter.GetTotalRoundsAvailable();
            _menuPanelPopup.WithTournamentRounds(totalRoundsAvailable);
            _menuPanelPopup.WithUserAvatar(_userAvatarViewModelFactory.Create());

            if (_loginInfoProvider.AnyLoginSupported)
            {
                _menuPanelPopup.ShowConnectButton();
            }
            else
            {
                _menuPanelPopup.HideConnectButton();
            }

            if (_authenticatedSession.SupportsConnectGift)
            {
                _menuPanelPopup.ShowConnectGiftIcon();
            }

            // The slots entry appears only when the slots map is enabled and the current scene is
            // Slots or Bingo, the two scenes OpenSlotsMap acts on.
            if (_mapSettings.SlotsMapEnabled && _sceneHolder.Scene.In(SceneType.Slots, SceneType.Bingo))
            {
                _menuPanelPopup.ShowSlots();
            }

            // The popup uses the Move behaviour, with ShowingVfx and UseBackBlueOverlay ORed onto
            // its existing show options.
            var behavior = ShowingBehaviors.Move;
            behavior.ShowOptions |= ShowingBehaviorOptions.ShowingVfx;
            behavior.ShowOptions |= ShowingBehaviorOptions.UseBackBlueOverlay;

            // Waits until the popup closes; only a completed result is passed to
            // HandleResultAsync.
            OperationResult<MenuPanelResult> result = await _showPopupCommand.ShowPopupAsync<MenuPanelResult>(_menuPanelPopup, ViewContext, StopToken, behavior);
            DispatchDivingEvent(ShowMenuButtonEvent.Default);

            if (result.IsCompleted)
            {
                await HandleResultAsync(result.Result);
            }

            // This is cleared after HandleResultAsync, so SendSlotsClickInstrumentation still sees
            // the tooltip as available when slots is clicked in the opening that showed it.
            _slotsTooltipSettings.IsTooltipAvailable = false;
        }

        private void SetRoomName(string roomName)
        {
            _menuPanelPopup.WithRoomName(roomName);
        }

        /// <summary>
        /// Maps the popup's result to one action; results without a case, such as Closed, do
        /// nothing. Commands are awaited with this controller as parent, while destinations outside
        /// the menu are reached by bubbling events up the controller tree.
        /// </summary>
        private async Task HandleResultAsync(MenuPanelResult result)
        {
            switch (result)
            {
                case MenuPanelResult.InventoryClicked:
                    // In game, the inventory opens on the Booster tab for the current city;
                    // otherwise it opens with the command's defaults.
                    if (_parameters.IsInGame)
                    {
                        await _openUserInventoryCommand.ExecuteAsync(
                            this,
                            InventoryTab.Booster,
                            _parameters.CityId
                        );
                    }
                    else
                    {
                        await _openUserInventoryCommand.ExecuteAsync(this);
                    }
                    break;

                case MenuPanelResult.ReturnToMapClicked:
                    DispatchBubblingEvent(ReturnToMapEvent.Default);
                    break;

                case MenuPanelResult.BingoPointsClicked:
                    DispatchBubblingEvent(new BB.Features.Events.OpenBingoPointsEvent());
                    break;

                case MenuPanelResult.DailyTournamentClicked:
                    // The daily tournament always opens for the city id from game settings, not
                    // for the current city.
                    DispatchBubblingEvent(new BB.Features.DailyTournaments.Events.OpenTournamentEvent(_gameSettings.DailyTournamentCityId));
                    break;

                case MenuPanelResult.GiftCenterClicked:
                    var eventToGameScene = new BB.Features.Events.OpenGiftCenterEvent(GiftCenterOpeningParameters.Inbox);
                    DispatchBubblingEvent(eventToGameScene);
                    break;

                case MenuPanelResult.ConnectButtonClicked:
                {
                    var loginModePopupParameters = new LoginModePopupControllerParameters(
                        LoginData.Create(LoginSource.Lobby));
                    // Each popup opened from a result case gets its own child view context, which
                    // is disposed when the case's scope ends after the await.
                    using var viewContext = ViewContext.CreateChild();
                    await _createControllerCommand.CreateAndAddControllerAsync<LinkModePopupController, LoginModePopupControllerParameters, Monosyne.Unit>(
                        this,
                        loginModePopupParameters,
                        viewContext: viewContext);
                    break;
                }

                case MenuPanelResult.AboutClicked:
                {
                    using var viewContext = ViewContext.CreateChild();
                    await _openAboutPopupCommand.ExecuteAsync(viewContext, StopToken);
                    break;
                }

                case MenuPanelResult.VipChatClicked:
                    DispatchBubblingEvent(new BB.Features.Events.OpenVipChatEvent());
                    break;

                // Uses the same flag token as the toggle-off handler, so an acceptance value
                // reported while the privacy policy popup is open is judged by the manual-switch
                // rule in OnCcpaAcceptanceChanged.
                case MenuPanelResult.PersonalizedAdsToggleOnClicked:
                    using (HandlingCcpaToggleSwitchedInProgress())
                    {
                        _ccpaAnalytics.ReportCcpaToggleClicked();
                        await _ccpaFacade.OpenCcpaPrivacyPolicyAcceptancePopupAsync(this, StopToken);
                    }
                    break;

                case MenuPanelResult.CommunityClicked:
                    using (var viewContext = ViewContext.CreateChild())
                    {
                        _communityPopupAnalytics.SideMenuButtonClicked();
                        await _openCommunityPopupCommand.ExecuteAsync(this, viewContext);
                    }
                    break;

                // The button is hidden, the click is reported while the tooltip mark is still set,
                // and then the map is switched.
                case MenuPanelResult.SlotsClicked:
                    _menuPanelPopup.HideSlots();
                    SendSlotsClickInstrumentation();
                    OpenSlotsMap();
                    break;
            }
        }

        /// <summary>
        /// From the Bingo scene, a bubbling event asks for the slots map; from the Slots scene, the
        /// map aggregator switches directly. Any other scene does nothing.
        /// </summary>
        private void OpenSlotsMap()
        {
            switch (_sceneHolder.Scene)
            {
                case SceneType.Bingo:
                    DispatchBubblingEvent(new OpenSlotsFromBingoGameEvent());
                    break;
                case SceneType.Slots:
                    _mapEventAggregator.SwitchMap.Raise(MapType.Slots);
                    break;
            }
        }

        /// <summary>
        /// Sets the level and progress, then re-checks tournament visibility, so the tournament
        /// item is re-evaluated on start and on every level change.
        /// </summary>
        private void UpdateLevelState(LevelInfoModel current)
        {
            _menuPanelPopup.WithLevel(current.Level).WithLevelProgress(_session.UserInventory.LevelProgress);
            WithDailyTournament();
        }

        /// <summary>
        /// Reports all toggle states together on any single change. Booleans become 0 or 1;
        /// fullscreen_status and personalized_ads_status are 2 when their feature is unavailable or
        /// disabled, and hd_mode_status is always 2. For example, fullscreen available but off,
        /// voice on and CCPA disabled gives fullscreen_status 0, voice_status 1 and
        /// personalized_ads_status 2.
        /// </summary>
        private void SendTogglesStatusInstrumentation()
        {
            var instrumentationParams = new System.Collections.Generic.Dictionary<string, object>
            {
                ["fullscreen_status"] = _fullScreen.IsAvailable ? Convert.ToInt32(_fullScreen.IsEnabled) : 2,
                ["voice_status"] = Convert.ToInt32(_soundSettings.VoiceEnabled.Value),
                ["music_status"] = Convert.ToInt32(_soundSettings.MusicEnabled.Value),
                ["sound_status"] = Convert.ToInt32(_soundSettings.SoundEnabled.Value),
                ["hd_mode_status"] = 2,
                ["bsn_invite_notification_status"] = Convert.ToInt32(_bsnNotificationsSettings.InviteNotificationEnabled.Value),
                ["personalized_ads_status"] = _ccpaSettings.IsEnabled
                    ? Convert.ToInt32(_ccpaSettings.PrivacyPolicyAccepted)
                    : 2
            };

            _gameInstrumentationFacade.SendCustomEvent("changeToggles", instrumentationParams);
        }

        /// <summary>
        /// Read live on each use rather than cached.
        /// </summary>
        private bool IsVipChatAvailable => _vipChatStateProvider.IsAvailable;

        /// <summary>
        /// Anchors the tooltip to the view's slots placeholder on the controller's canvas; the
        /// command is cancelled through StopToken.
        /// </summary>
        private Task ShowSlotsNewLocationTooltipAsync()
        {
            return _showSlotsNewLocationTooltipCommand.ExecuteAsync(
                Canvas,
                _menuPanelPopup.SlotsPlaceholder,
                StopToken
            );
        }

        /// <summary>
        /// Sends the with-tooltip variant while the tooltip mark is still set, otherwise the plain
        /// click event; the early return keeps the two exclusive.
        /// </summary>
        private void SendSlotsClickInstrumentation()
        {
            if (_slotsTooltipSettings.IsTooltipAvailable)
            {
                _menuPanelAnalytics.SendSlotsButtonWithTooltipClick();
                return;
            }

            _menuPanelAnalytics.SendSlotsButtonClick();
        }

        private readonly IUiFactory _uiFactory;
        private readonly GameSession _session;
        private readonly IDeviceInfo _deviceInfo;
        private readonly IExperienceEventProducer _experienceEventProducer;
        private readonly SoundSettings _soundSettings;
        private readonly IOpenSupportPageCommand _openSupportPageCommand;
        private readonly IFullScreen _fullScreen;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IUserAvatarViewModelFactory _userAvatarViewModelFactory;
        private readonly IGiftsCounterService _giftsCounterService;
        private readonly ITournamentStateProvider _tournamentStateProvider;
        private readonly ITournamentCounter _tournamentCounter;
        private readonly ISessionEventAggregator _sessionEventAggregator;
        private readonly IGameSettings _gameSettings;
        private readonly ICitiesRepository _citiesRepository;
        private readonly Parameters _parameters;
        private readonly ISendLogsCommand _sendLogsCommand;
        private readonly IInGameNotificationsFacade _inGameNotificationsFacade;
        private readonly IOpenUserInventoryCommand _openUserInventoryCommand;
        private readonly IOpenAboutPopupCommand _openAboutPopupCommand;
        private readonly IGiftCenterSettings _giftCenterSettings;
        private readonly IBingoPointsService _bingoPointsService;
        private readonly IMenuPanelPathResolver _menuPanelPathResolver;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IVipChatStateProvider _vipChatStateProvider;
        private readonly ILoginInfoProvider _loginInfoProvider;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly IBsnNotificationsSettings _bsnNotificationsSettings;
        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;
        private readonly AuthenticatedSession _authenticatedSession;
        private readonly ICcpaFacade _ccpaFacade;
        private readonly ICcpaSettings _ccpaSettings;
        private readonly ICcpaAnalytics _ccpaAnalytics;
        private readonly IMenuPanelAnalytics _menuPanelAnalytics;
        private readonly IOpenCommunityPopupCommand _openCommunityPopupCommand;
        private readonly ICommunityPopupAnalytics _communityPopupAnalytics;
        private readonly IMapSettings _mapSettings;
        private readonly MapEventAggregator _mapEventAggregator;
        private readonly ISceneHolder _sceneHolder;
        private readonly IShowSlotsNewLocationTooltipCommand _showSlotsNewLocationTooltipCommand;
        private readonly ISlotsNewLocationTooltipSettings _slotsTooltipSettings;
        private readonly IBingoPointsSettings _bingoPointsSettings;

        /// <summary>
        /// The single menu view, created in OnInitialize and disposed in OnDispose; it is null
        /// before initialisation.
        /// </summary>
        private IMenuPanelView _menuPanelPopup;
        /// <summary>
        /// The child indicator controller; it is non-null only after VIP chat has been seen as
        /// available.
        /// </summary>
        private VipChatMessagesIndicationController _vipChatMessagesIndicationController;
        /// <summary>
        /// True only inside a using block from HandlingCcpaToggleSwitchedInProgress, that is, while
        /// a CCPA popup opened from this menu is awaited.
        /// </summary>
        private bool _handlingCcpaToggleSwitched;
    }
}
