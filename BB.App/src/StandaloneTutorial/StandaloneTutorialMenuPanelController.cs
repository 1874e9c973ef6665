/*
 * Runs the side menu of the standalone tutorial: one menu popup view is built in OnInitialize, its
 * toggle and click events are wired in OnStart and unwired in OnStop, and it is shown each time an
 * OpenSideMenuEvent arrives. Toggle changes go straight to the sound settings or the fullscreen
 * service, while the buttons open the support page, a logout confirmation or a log upload. After
 * the popup closes, a ConnectButtonClicked result starts a link-mode popup controller as a child
 * of this one. The view is created in OnInitialize and later used by OnStart, OnStop, HandleEvent
 * and OnDispose, so it must exist before any of them runs.
 */
using System;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Environment;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Events.SidePanelEvents;
using BB.Features.InGameNotifications;
using BB.Features.Login;
using BB.Features.Login.Common;
using BB.Features.Session;
using BB.Features.Settings;
using BB.Features.Support;
using BB.Logging;
using BB.UI.ShowingBehavior;
using BB.App.Analytics;
using BB.App.Panels.Side.Menu;
using BB.App.Login.Views.Logout;
using BB.App.StandaloneTutorial.Infrastructure;
using BB.App.StandaloneTutorial.View;
using Core;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;
using JetBrains.Annotations;
using XLog;

namespace BB.App.StandaloneTutorial
{
    /// <summary>
    /// Marked so code analysis treats the class as used even though no shown code constructs it
    /// directly.
    /// </summary>
    [UsedImplicitly]
    internal class StandaloneTutorialMenuPanelController : ControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IDeviceInfo _deviceInfo;
        private readonly IOpenSupportPageCommand _openSupportPageCommand;
        private readonly IFullScreen _fullScreen;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IStandaloneRootPathResolver _standaloneRootPathResolver;
        private readonly SoundSettings _soundSettings;
        private readonly ILoginInfoProvider _loginInfoProvider;
        private readonly IMenuPanelAnalytics _menuPanelAnalytics;
        private readonly ApplicationSettings _applicationSettings;
        private readonly AuthenticatedSession _authenticatedSession;
        private readonly ISessionEventAggregator _sessionEventAggregator;
        private readonly ISendLogsCommand _sendLogsCommand;
        private readonly IInGameNotificationsFacade _inGameNotificationsFacade;

        /// <summary>
        /// Stays null until OnInitialize runs. Each later lifecycle method and handler dereferences
        /// it without a check.
        /// </summary>
        private IStandaloneMenuPanelView _menuPanelPopup;

        /// <summary>
        /// The constructor only stores its dependencies. The view is not built until OnInitialize.
        /// </summary>
        public StandaloneTutorialMenuPanelController(
            IUiFactory uiFactory, 
            IDeviceInfo deviceInfo, 
            IOpenSupportPageCommand openSupportPageCommand,
            IFullScreen fullScreen, 
            IShowPopupCommand showPopupCommand,
            ICreateControllerCommand createControllerCommand,
            IStandaloneRootPathResolver standaloneRootPathResolver,
            SoundSettings soundSettings, 
            ILoginInfoProvider loginInfoProvider,
            IMenuPanelAnalytics menuPanelAnalytics, 
            ApplicationSettings applicationSettings,
            AuthenticatedSession authenticatedSession, 
            ISessionEventAggregator sessionEventAggregator,
            ISendLogsCommand sendLogsCommand,
            IInGameNotificationsFacade inGameNotificationsFacade)
        {
            _uiFactory = uiFactory;
            _deviceInfo = deviceInfo;
            _openSupportPageCommand = openSupportPageCommand;
            _fullScreen = fullScreen;
            _showPopupCommand = showPopupCommand;
            _createControllerCommand = createControllerCommand;
            _standaloneRootPathResolver = standaloneRootPathResolver;
            _soundSettings = soundSettings;
            _loginInfoProvider = loginInfoProvider;
            _menuPanelAnalytics = menuPanelAnalytics;
            _applicationSettings = applicationSettings;
            _authenticatedSession = authenticatedSession;
            _sessionEventAggregator = sessionEventAggregator;
            _sendLogsCommand = sendLogsCommand;
            _inGameNotificationsFacade = inGameNotificationsFacade;
        }
        
        protected override void OnInitialize()
        {
            // The popup is built once and reused on each open; ShowMenu only refreshes its
            // toggles.
            _menuPanelPopup = _uiFactory.Create<IStandaloneMenuPanelView>(_standaloneRootPathResolver.ResolveStandaloneMenuPanelView())
                .WithVersion(_deviceInfo.GetFullVersion())
                .WithUserId(_applicationSettings.LastUserId.Value);

            // Optional items are fixed at creation, so a change in fullscreen or login support
            // later will not add or remove them.
            SetupMenuPanelItems();
        }

        protected override void OnStart()
        {
            // Each subscription here is removed in OnStop. Add and remove events in pairs so a
            // restarted controller does not receive each event twice.
            _menuPanelPopup.FullscreenSettingChanged += OnFullscreenSettingChanged;
            _menuPanelPopup.VoiceSettingChanged += OnVoiceSettingChanged;
            _menuPanelPopup.MusicSettingChanged += OnMusicSettingChanged;
            _menuPanelPopup.SoundSettingChanged += OnSoundSettingChanged;
            _menuPanelPopup.SupportClicked += OnSupportClicked;
            _menuPanelPopup.LogoutClicked += OnLogoutClicked;
            _menuPanelPopup.SecretClicked += OnSecretClicked;

            // Tracks mode changes made outside this menu, so the toggle follows the real
            // fullscreen state even while the popup is closed.
            _fullScreen.ModeChanged += FullScreenOnModeChanged;
        }

        protected override void OnStop()
        {
            _menuPanelPopup.FullscreenSettingChanged -= OnFullscreenSettingChanged;
            _menuPanelPopup.VoiceSettingChanged -= OnVoiceSettingChanged;
            _menuPanelPopup.MusicSettingChanged -= OnMusicSettingChanged;
            _menuPanelPopup.SoundSettingChanged -= OnSoundSettingChanged;
            _menuPanelPopup.SupportClicked -= OnSupportClicked;
            _menuPanelPopup.LogoutClicked -= OnLogoutClicked;
            _menuPanelPopup.SecretClicked -= OnSecretClicked;
            
            _fullScreen.ModeChanged -= FullScreenOnModeChanged;
        }

        protected override void OnDispose()
        {
            // Runs only on dispose, so the one view instance lives across every open and close in
            // between.
            _menuPanelPopup.Dispose();
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                // Closing sets the popup's result to Closed, which ShowMenu receives when its
                // await returns.
                case CloseMenuPanelEvent _:
                    // The close event is not marked handled here, so it still goes on to the base
                    // handler.
                    _menuPanelPopup.DoClose(MenuPanelResult.Closed);
                    // Break rather than return, so the event reaches the base handler at the end
                    // of the method.
                    break;
                case OpenSideMenuEvent _:
                    ShowMenu();
                    // Returning true marks the event handled and keeps it from the base handler.
                    // ShowMenu is async void, so this returns while the popup is still open.
                    return true;
            }

            return base.HandleEvent(e);
        }

        private void OnFullscreenSettingChanged(bool isActive)
        {
            // The toggle value is applied directly, with no confirmation or analytics.
            _fullScreen.IsEnabled = isActive;
        }

        private void OnVoiceSettingChanged(bool isActive)
        {
            // These values are read back in ShowMenu, so a change made here shows on the next
            // open.
            _soundSettings.VoiceEnabled.Value = isActive;
        }

        private void OnMusicSettingChanged(bool isActive)
        {
            _soundSettings.MusicEnabled.Value = isActive;
        }

        private void OnSoundSettingChanged(bool isActive)
        {
            _soundSettings.SoundEnabled.Value = isActive;
        }

        private async void OnSupportClicked()
        {
            // The click is reported before the page opens, so it is counted even if opening fails
            // or StopToken cancels it.
            _menuPanelAnalytics.SendSupportButtonClick();
            await _openSupportPageCommand.ExecuteAsync(ViewContext, StopToken);
        }

        private async void OnLogoutClicked()
        {
            // The logout popup gets its own child context, which is disposed when the using block
            // ends after the popup has returned.
            using (IViewContext childContext = ViewContext.CreateChild())
            {
                OperationResult<LogoutPopupResult> result = await _showPopupCommand.CreateAndShowPopupAsync<ILogoutPopup, LogoutPopupResult>(childContext, StopToken);
                // A result that is not completed skips the Yes check entirely.
                if (result.IsCompleted)
                {
                    if (result.Result == LogoutPopupResult.Yes)
                    {
                        // The session closes only on a completed popup with an explicit Yes;
                        // cancelling or dismissing does nothing.
                        _sessionEventAggregator.CloseSession.Raise(Reason.LogoutRequested("Logout button was clicked"));
                    }
                }
            }
        }

        private async void OnSecretClicked()
        {
            // The first callback receives the id of the sent log; the second runs when sending
            // fails.
            await _sendLogsCommand.ExecuteAsync(logId =>
                {
                    // The id handed to the success callback is passed on to the notification
                    // unchanged.
                    _inGameNotificationsFacade.ShowLogSentNotification(logId);
                },
                () =>
                {
                    _inGameNotificationsFacade.ShowLogNotSentNotification();
                },
                ViewContext, StopToken);
        }

        private void SetupMenuPanelItems()
        {
            // The same IsAvailable check guards the toggle refresh in ShowMenu, so the refresh
            // only targets a fullscreen item that was added here.
            if (_fullScreen.IsAvailable)
            {
                _menuPanelPopup.WithFullscreen();
            }
            
            // If no login method is supported, neither the connect button nor its gift icon is
            // added.
            if (_loginInfoProvider.AnyLoginSupported)
            {
                _menuPanelPopup.WithConnectButton();

                // The gift icon is shown only together with the connect button.
                if (_authenticatedSession.SupportsConnectGift)
                {
                    _menuPanelPopup.WithConnectGiftIcon();
                }
            }
        }

        private void FullScreenOnModeChanged(bool enabled)
        {
            // This makes the same call as ShowMenu's refresh, so the popup's fullscreen toggle is
            // set both on mode changes and on each open.
            _menuPanelPopup.WithFullscreenEnabled(enabled);
        }

        private async void ShowMenu()
        {
            // The menu button is hidden while the panel is open and shown again once the popup
            // returns.
            DispatchDivingEvent(HideMenuButtonEvent.Default);
            
            // Toggles are refreshed on every open because settings can change outside this menu.
            _menuPanelPopup.WithSoundEnabled(_soundSettings.SoundEnabled);
            // Each setting object is passed as a whole rather than its current Value.
            _menuPanelPopup.WithMusicEnabled(_soundSettings.MusicEnabled);
            _menuPanelPopup.WithVoiceEnabled(_soundSettings.VoiceEnabled);
            
            if (_fullScreen.IsAvailable)
            {
                _menuPanelPopup.WithFullscreenEnabled(_fullScreen.IsEnabled);
            }

            // The flags are added to the copy held in the local behavior, which is the one passed
            // to ShowPopupAsync below.
            var behavior = ShowingBehaviors.Move;
            // The flags are combined with |=, which keeps the options Move already carries and
            // adds to them.
            behavior.ShowOptions |= ShowingBehaviorOptions.ReverseCloseAnimation;
            behavior.ShowOptions |= ShowingBehaviorOptions.Behind;
            
            // The await lasts until the popup closes. Its result says how it closed, for example
            // Closed from CloseMenuPanelEvent or ConnectButtonClicked.
            OperationResult<MenuPanelResult> result = await _showPopupCommand.ShowPopupAsync(_menuPanelPopup, ViewContext, StopToken,behavior);
            
            // After a stop, the button event and the connect flow are skipped.
            if (IsControllerDead) return;
            
            // The button is restored before the result is handled, so it is already visible while
            // the link popup from HandleResultAsync is open.
            DispatchDivingEvent(ShowMenuButtonEvent.Default);
            
            // An incomplete result skips HandleResultAsync, while the menu button is still shown
            // again.
            if (result.IsCompleted)
            {
                await HandleResultAsync(result.Result);
            }
        }

        /// <summary>
        /// Any result other than ConnectButtonClicked, including Closed, does nothing.
        /// </summary>
        private async System.Threading.Tasks.Task HandleResultAsync(MenuPanelResult result)
        {
            // The awaited controller call keeps the child context alive until the link popup
            // finishes.
            if (result == MenuPanelResult.ConnectButtonClicked)
            {
                using (IViewContext viewContext = ViewContext.CreateChild())
                {
                    // Linking starts from an unauthenticated login source; the child view context
                    // is disposed once the popup controller finishes.
                    await _createControllerCommand.CreateAndAddControllerAsync<StandaloneTutorialLinkModePopupController, LoginModePopupControllerParameters, Unit>
                    (
                        this,
                        parameters: new LoginModePopupControllerParameters(LoginData.Create(LoginSource.Unauthenticated)),
                        viewContext: viewContext
                    );
                }
            }
        }
    }
}
