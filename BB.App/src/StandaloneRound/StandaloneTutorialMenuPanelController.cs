/*
 * Drives the standalone tutorial's side menu. OnInitialize builds a single menu view showing the
 * version and last user id, and adds optional items. A MenuButtonClickedEvent shows that same view
 * again with its toggles refreshed from current settings. Toggle changes in the view are written
 * straight into SoundSettings and the full-screen service. Confirming logout raises a
 * session-close request, and choosing Connect opens the link-mode login popup. View and
 * full-screen event handlers are attached in OnStart and detached in OnStop.
 */
using System.Threading.Tasks;
using BB.App.Analytics;
using BB.App.Login;
using BB.App.Login.Views.Logout;
using BB.App.Panels.Side.Menu;
using BB.App.StandaloneRound.Infrastructure;
using BB.App.StandaloneRound.View;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Environment;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Events.SidePanelEvents;
using BB.Features.Login;
using BB.Features.Login.Common;
using BB.Features.Session;
using BB.Features.Settings;
using BB.Features.Support;
using BB.UI.ShowingBehavior;
using Monosyne;

namespace BB.App.StandaloneRound
{
    internal class StandaloneTutorialMenuPanelController : ControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IDeviceInfo _deviceInfo;
        private readonly IOpenSupportPageCommand _openSupportPageCommand;
        private readonly Environment.IFullScreen _fullScreen;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IStandaloneRootPathResolver _standaloneRootPathResolver;
        private readonly SoundSettings _soundSettings;
        private readonly ILoginInfoProvider _loginInfoProvider;
        private readonly IMenuItemClickAnalytics _menuItemClickAnalytics;
        private readonly ApplicationSettings _applicationSettings;
        private readonly AuthenticatedSession _authenticatedSession;
        private readonly Features.Session.ISessionEventAggregator _sessionEventAggregator;
        
        /// <summary>
        /// Created once in OnInitialize, reused every time the menu is shown, and disposed in
        /// OnDispose.
        /// </summary>
        private IStandaloneMenuPanelView _menuPanelPopup;

        public StandaloneTutorialMenuPanelController(
            IUiFactory uiFactory,
            IDeviceInfo deviceInfo,
            IOpenSupportPageCommand openSupportPageCommand,
            Environment.IFullScreen fullScreen,
            IShowPopupCommand showPopupCommand,
            ICreateControllerCommand createControllerCommand,
            IStandaloneRootPathResolver standaloneRootPathResolver,
            SoundSettings soundSettings,
            ILoginInfoProvider loginInfoProvider,
            IMenuItemClickAnalytics menuItemClickAnalytics,
            ApplicationSettings applicationSettings,
            AuthenticatedSession authenticatedSession,
            Features.Session.ISessionEventAggregator sessionEventAggregator)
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
            _menuItemClickAnalytics = menuItemClickAnalytics;
            _applicationSettings = applicationSettings;
            _authenticatedSession = authenticatedSession;
            _sessionEventAggregator = sessionEventAggregator;
        }

        protected override void OnInitialize()
        {
            // The version uses "." as its separator, and the user id is the last stored one from
            // application settings.
            _menuPanelPopup = _uiFactory
                .Create<IStandaloneMenuPanelView>(_standaloneRootPathResolver.ResolveStandaloneMenuPanelView(), true)
                .WithVersion(_deviceInfo.GetFullVersion("."))
                .WithUserId(_applicationSettings.LastUserId.Value);
            SetupMenuPanelItems();
        }

        protected override void OnStart()
        {
            _menuPanelPopup.FullscreenSettingChanged += OnFullscreenSettingChanged;
            _menuPanelPopup.VoiceSettingChanged += OnVoiceSettingChanged;
            _menuPanelPopup.MusicSettingChanged += OnMusicSettingChanged;
            _menuPanelPopup.SoundSettingChanged += OnSoundSettingChanged;
            _menuPanelPopup.SupportClicked += OnSupportClicked;
            _menuPanelPopup.LogoutClicked += OnLogoutClicked;
            // Full-screen mode changes made outside the menu also update the view's toggle.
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
            _fullScreen.ModeChanged -= FullScreenOnModeChanged;
        }

        protected override void OnDispose()
        {
            _menuPanelPopup.Dispose();
        }

        /// <summary>
        /// CloseMenuPanelEvent closes the view with Closed but still falls through to base
        /// handling. MenuButtonClickedEvent is consumed by returning true.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case CloseMenuPanelEvent _:
                    _menuPanelPopup.DoClose(MenuPanelResult.Closed);
                    break;

                case MenuButtonClickedEvent _:
                    ShowMenu();
                    return true;
            }

            return base.HandleEvent(e);
        }

        private void OnFullscreenSettingChanged(bool isActive)
        {
            _fullScreen.IsEnabled = isActive;
        }

        private void OnVoiceSettingChanged(bool isActive)
        {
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

        /// <summary>
        /// The analytics click is sent before the support page is opened.
        /// </summary>
        private async void OnSupportClicked()
        {
            _menuItemClickAnalytics.SendSupportButtonClick();
            await _openSupportPageCommand.ExecuteAsync(ViewContext, StopToken).ConfigureAwait(true);
        }

        /// <summary>
        /// The logout popup is shown in a child view context that is disposed once the popup
        /// returns.
        /// </summary>
        private async void OnLogoutClicked()
        {
            using (var childContext = ViewContext.CreateChild())
            {
                var result = await _showPopupCommand.CreateAndShowPopupAsync<ILogoutPopup, LogoutPopupResult>(
                    childContext, StopToken).ConfigureAwait(true);
                // Only a completed popup whose result is Confirmed ends the session; a cancelled
                // or declined popup does nothing.
                if (result.IsCompleted && result.Result == LogoutPopupResult.Confirmed)
                {
                    _sessionEventAggregator.CloseSession.Raise(Reason.LogoutRequested("Logout button was clicked"));
                }
            }
        }

        /// <summary>
        /// The Connect button appears only when at least one login is supported. The gift icon
        /// depends on that button, so it never appears without it.
        /// </summary>
        private void SetupMenuPanelItems()
        {
            if (_fullScreen.IsAvailable)
            {
                _menuPanelPopup.WithFullscreen();
            }

            if (_loginInfoProvider.AnyLoginSupported)
            {
                _menuPanelPopup.WithConnectButton();
                if (_authenticatedSession.SupportsConnectGift)
                {
                    _menuPanelPopup.WithConnectGiftIcon();
                }
            }
        }

        private void FullScreenOnModeChanged(bool enabled)
        {
            _menuPanelPopup.WithFullscreenEnabled(enabled);
        }

        /// <summary>
        /// The menu button is hidden while the panel is open. The toggles are set from current
        /// settings on every show because the same view instance is reused.
        /// </summary>
        private async void ShowMenu()
        {
            DispatchDivingEvent(HideMenuButtonEvent.Default);

            _menuPanelPopup.WithSoundEnabled(_soundSettings.SoundEnabled);
            _menuPanelPopup.WithMusicEnabled(_soundSettings.MusicEnabled);
            _menuPanelPopup.WithVoiceEnabled(_soundSettings.VoiceEnabled);

            if (_fullScreen.IsAvailable)
            {
                _menuPanelPopup.WithFullscreenEnabled(_fullScreen.IsEnabled);
            }

            // Move is used with the background shadow turned off and the view shown as a child.
            var showingBehavior = ShowingBehaviors.Move;
            showingBehavior.ShowOptions |= ShowingBehaviorOptions.DisableBackgroundShadow;
            showingBehavior.ShowOptions |= ShowingBehaviorOptions.AsChild;

            var result = await _showPopupCommand
                .ShowPopupAsync<MenuPanelResult>(_menuPanelPopup, ViewContext, StopToken, showingBehavior);

            // If the controller died during the await, nothing more is done, not even re-showing
            // the menu button.
            if (IsControllerDead)
            {
                return;
            }

            // The menu button comes back after any panel result, including Closed.
            DispatchDivingEvent(ShowMenuButtonEvent.Default);

            // Only a completed show passes its result on; any other outcome ends here.
            if (result.IsCompleted)
            {
                await HandleResultAsync(result.Result);
            }
        }

        /// <summary>
        /// Only ConnectButtonClicked leads to an action; every other result is ignored.
        /// </summary>
        private async Task HandleResultAsync(MenuPanelResult result)
        {
            switch (result)
            {
                case MenuPanelResult.ConnectButtonClicked:
                    // The child view context lasts until the link-mode controller's task returns,
                    // and is disposed after that.
                    using (var viewContext = ViewContext.CreateChild())
                    {
                        await _createControllerCommand.CreateAndAddControllerAsync<
                                StandaloneTutorialLinkModePopupController, LoginModePopupControllerParameters,
                                Unit>(this,
                                new LoginModePopupControllerParameters(LoginSource.SidePanel), viewContext: viewContext)
                            .ConfigureAwait(true);
                    }

                    break;
            }
        }
    }
}
