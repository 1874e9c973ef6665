/*
 * A base controller builds a social-connect popup, shows it without tap-outside dismissal and
 * completes once the show call returns while the controller is alive; subclasses decide which
 * login options appear and what choosing them does. The concrete controller shows Facebook,
 * OneConnect and Apple options as the login info provider allows, always shows logout, passes a
 * chosen mode with menu-sourced login data to the link-or-login command, and turns logout into a
 * close-session event.
 */
using BB.Utils;
using BB.App.Facelift.UserInterface.Views;
using BB.Commands;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Login.Common;
using BB.Features.Session;
using BB.UI.ShowingBehavior;
using Monosyne;

namespace BB.App.Facelift.UserInterface.Options
{
    public class FaceliftLoginModePopupController : FaceliftLoginModePopupControllerBase
    {
        private readonly ILoginInfoProvider _loginInfoProvider;
        private readonly ILinkOrLoginCommand _linkOrLoginCommand;
        private readonly ISessionEventAggregator _sessionEventAggregator;

        public FaceliftLoginModePopupController(
            IShowPopupCommand showPopupCommand,
            ILoginInfoProvider loginInfoProvider,
            ILinkOrLoginCommand linkOrLoginCommand,
            IUserInterfaceViewFactory viewFactory,
            ISessionEventAggregator sessionEventAggregator) :
            base(showPopupCommand, viewFactory)
        {
            _loginInfoProvider = loginInfoProvider;
            _linkOrLoginCommand = linkOrLoginCommand;
            _sessionEventAggregator = sessionEventAggregator;
        }

        /// <summary>
        /// Runs after the popup is created and its events hooked but before it is shown, so
        /// visibility is settled before the user sees it.
        /// </summary>
        protected override void ConfigureLoginModePopup()
        {
            Popup.SetFacebookVisibility(_loginInfoProvider.FacebookLoginSupported);
            Popup.SetOneConnectVisibility(_loginInfoProvider.OneConnectLoginSupported);
            Popup.SetAppleVisibility(_loginInfoProvider.AppleLoginSupported);
            Popup.SetLogoutVisibility(true);
        }
        
        protected override void OnLoginModeSelected(LoginMode loginMode)
        {
            // The third argument is a fixed label naming this controller.
            _linkOrLoginCommand.Execute(loginMode, LoginData, "FaceliftLoginModePopupController");
        }

        protected override void OnLogoutSelected()
        {
            _sessionEventAggregator.CloseSession.Raise(Reason.LogoutRequested(
                "Facelift side menu logout button was clicked"));
        }
    }

    /// <summary>
    /// Owns the popup's lifetime: it exists from a successful creation in OnStart until OnStop
    /// unhooks and disposes it.
    /// </summary>
    public abstract class FaceliftLoginModePopupControllerBase : Controllers.ControllerWithResultBase
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IUserInterfaceViewFactory _viewFactory;

        protected LoginData LoginData { get; }

        protected Views.Popups.ISocialConnectPopup Popup { get; private set; }

        protected FaceliftLoginModePopupControllerBase(
            IShowPopupCommand showPopupCommand,
            IUserInterfaceViewFactory viewFactory)
        {
            // Login data is created once per controller with the Facelift menu as source and
            // reused for every selection.
            LoginData = LoginData.Create(LoginSource.FaceliftMenu);
            _showPopupCommand = showPopupCommand;
            _viewFactory = viewFactory;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            var popupResult = await _viewFactory.CreateSocialConnectPopupAsync(StopToken);
            // If the controller died during creation or creation was cancelled, a finished popup
            // is disposed and nothing is shown.
            if (IsControllerDead || popupResult.IsCancelled)
            {
                popupResult.DisposeIfCompleted();
                Cancel();
                return;
            }

            Popup = popupResult.Result;
            Popup.LoginModeSelected += OnLoginModeSelected;
            Popup.LogoutSelected += OnLogoutSelected;
            ConfigureLoginModePopup();
            await _showPopupCommand.ShowPopupAsync(Popup, ViewContext, StopToken, ShowingBehaviors.DefaultNoTapOutside);
            // The controller may have been stopped while the popup was showing, so completion is
            // skipped in that case.
            if(IsControllerAlive)
                Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            if (Popup != null)
            {
                Popup.LoginModeSelected -= OnLoginModeSelected;
                Popup.LogoutSelected -= OnLogoutSelected;
                Popup.Dispose();
                Popup = null;
            }
        }

        protected override void OnDispose()
        {
        }

        protected abstract void ConfigureLoginModePopup();

        protected abstract void OnLoginModeSelected(LoginMode loginMode);

        protected abstract void OnLogoutSelected();
    }
}
