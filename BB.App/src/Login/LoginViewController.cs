/*
 * Shows the login screen and turns its button presses into analytics events and login requests.
 * OnInitialize must run first, because it creates the view and picks the screen variant from two
 * settings. OnStart wires the four button events, adds the view to the canvas and reports an
 * impression. OnStop undoes the wiring and removal, and OnDispose then disposes the view. The
 * Facebook, OneConnect and Guest buttons bubble a LoginRequestedEvent carrying a LoginMode. The
 * Connect button instead opens a LoginModePopupController as a child of this controller.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Login;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.OneConnect;
using EventStream;
using Monosyne.Scene.V3;
using OneConnect;
using System;
using BB.App.Login.Views.Login;
using BB.Commands;
using Core;
using Core.Utils;

namespace BB.App.Login
{
    /// <summary>
    /// Provides ability to show <see cref="ILoginView"/> in the game.
    /// Controls signing in and signing up with different authentication methods.
    /// </summary>
    public class LoginViewController : ControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly ILoginViewSettings _loginViewSettings;
        private readonly IBingoBlitzOneConnectSettings _bingoBlitzOneConnectSettings;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IEventStream _eventStream;
        private readonly AmbientContext _ambientContext;

        /// <summary>
        /// Created in OnInitialize and null before it; OnStart, OnStop and OnDispose all use it.
        /// </summary>
        private ILoginView _loginView;
        /// <summary>
        /// Set once in OnInitialize. It decides which analytics event the Guest and Connect buttons
        /// send and is stored in the ambient context as an int.
        /// </summary>
        private LoginScreenVersion _loginScreenVersion;

        public LoginViewController(
            IUiFactory uiFactory,
            ILoginViewSettings loginViewSettings,
            IBingoBlitzOneConnectSettings bingoBlitzOneConnectSettings,
            ICreateControllerCommand createControllerCommand,
            IEventStream eventStream,
            AmbientContext ambientContext)
        {
            _uiFactory = uiFactory;
            _loginViewSettings = loginViewSettings;
            _bingoBlitzOneConnectSettings = bingoBlitzOneConnectSettings;
            _createControllerCommand = createControllerCommand;
            _eventStream = eventStream;
            _ambientContext = ambientContext;
        }

        protected override void OnInitialize()
        {
            _loginView = _uiFactory.Create<ILoginView>();
            _loginScreenVersion = LoginScreenVersion.Common;

            // ModePopupEnabled wins: when both settings are true, only the connect submenu is
            // added and the view never gets WithOneConnect. The variant stays Common in every case
            // but this one.
            if (_loginViewSettings.ModePopupEnabled)
            {
                _loginScreenVersion = LoginScreenVersion.WithPlayedBeforePopup;
                _loginView.WithConnectSubmenu();
            }
            else if (_bingoBlitzOneConnectSettings.OneConnectEnabled)
            {
                _loginView.WithOneConnect();
            }
        }

        protected override void OnStart()
        {
            _loginView.FacebookClicked += OnFacebookClicked;
            _loginView.OneConnectClicked += OnOneConnectClicked;
            _loginView.GuestClicked += OnGuestClicked;
            _loginView.ConnectClicked += OnConnectClicked;

            Canvas.AddChild(_loginView);
            _ambientContext.SetLoginScreenVersion((int) _loginScreenVersion);
            // Every analytics event here carries the seconds since app start as a float, e.g. 12.5
            // for 12.5 s.
            _eventStream.SendAsync(GeneratedEvents.LOGIN_SCREEN_IMPRESSION((float) Time.SinceAppStart.TotalSeconds));
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                // Closing the mode popup brings the login screen back into view, so the impression
                // is sent again; returning true reports the event as handled.
                case LoginModePopupCloseEvent _:
                    _eventStream.SendAsync(GeneratedEvents.LOGIN_SCREEN_IMPRESSION((float) Time.SinceAppStart.TotalSeconds));
                    return true;

                default:
                    return base.HandleEvent(e);
            }
        }

        protected override void OnStop()
        {
            // Mirrors the subscriptions made in OnStart, so a stop followed by another start does
            // not attach each handler twice.
            _loginView.FacebookClicked -= OnFacebookClicked;
            _loginView.OneConnectClicked -= OnOneConnectClicked;
            _loginView.GuestClicked -= OnGuestClicked;
            _loginView.ConnectClicked -= OnConnectClicked;

            // The view is only detached here; it stays alive until OnDispose.
            Canvas.RemoveChild(_loginView);
        }

        protected override void OnDispose()
        {
            _loginView.Dispose();
        }

        private void OnFacebookClicked()
        {
            _eventStream.SendAsync(GeneratedEvents.CONNECT_FB_BUTTON((float) Time.SinceAppStart.TotalSeconds));

            DispatchLoginRequested(LoginMode.Facebook);
        }

        private void OnOneConnectClicked()
        {
            _eventStream.SendAsync(GeneratedEvents.CONNECT_ONE_BUTTON((float) Time.SinceAppStart.TotalSeconds));

            DispatchLoginRequested(LoginMode.OneConnect);
        }

        private void OnGuestClicked()
        {
            // With the played-before popup variant the Guest button counts as a new-player press;
            // otherwise, e.g. with Common, it counts as a play-as-guest press.
            var analyticsEvent = _loginScreenVersion == LoginScreenVersion.WithPlayedBeforePopup 
                ? GeneratedEvents.NEW_PLAYER_BUTTON((float) Time.SinceAppStart.TotalSeconds) 
                : GeneratedEvents.PLAY_GUEST_BUTTON((float) Time.SinceAppStart.TotalSeconds);

            _eventStream.SendAsync(analyticsEvent);

            DispatchLoginRequested(LoginMode.Guest);
        }

        /// <summary>
        /// async void because it is an event handler; the view does not wait for the popup.
        /// </summary>
        private async void OnConnectClicked()
        {
            var analyticsEvent = _loginScreenVersion == LoginScreenVersion.WithPlayedBeforePopup
                ? GeneratedEvents.PLAYED_BEFORE_BUTTON((float) Time.SinceAppStart.TotalSeconds)
                : GeneratedEvents.HAVE_ACCOUNT_BUTTON((float) Time.SinceAppStart.TotalSeconds);

            _eventStream.SendAsync(analyticsEvent);

            // The popup is told the login came from the connect hub through this LoginData.
            LoginData loginData = LoginData.Create(LoginSource.ConnectHub);

            // The child view context is disposed only once the awaited popup controller task
            // finishes.
            using (var viewContext = ViewContext.CreateChild())
            {
                await _createControllerCommand.CreateAndAddControllerAsync<LoginModePopupController, LoginModePopupControllerParameters, Monosyne.Unit>(this, new LoginModePopupControllerParameters(loginData), null, null, viewContext);
            }
        }

        private void DispatchLoginRequested(LoginMode loginMode)
        {
            // Bubbling passes the request up to the controllers above this one, which perform the
            // actual login.
            DispatchBubblingEvent(new LoginRequestedEvent(loginMode));
        }
    }
}
