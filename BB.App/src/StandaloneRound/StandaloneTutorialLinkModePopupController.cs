/*
 * Shows the login-mode popup inside the standalone tutorial. It adds a button for each provider
 * the login info provider reports as supported. When one is picked, it sends a bubbling
 * LoginRequestedEvent carrying that mode, so ancestor controllers perform the login.
 */
using BB.App.Login;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Login;
using BB.Features.Login.Common;
using EventStream;

namespace BB.App.StandaloneRound
{
    public class StandaloneTutorialLinkModePopupController : LoginModePopupControllerBase
    {
        private readonly ILoginInfoProvider _loginInfoProvider;

        public StandaloneTutorialLinkModePopupController(
            LoginModePopupControllerParameters parameters,
            IShowPopupCommand showPopupCommand,
            ILoginInfoProvider loginInfoProvider,
            IEventStream eventStream)
            : base(parameters, showPopupCommand, eventStream)
        {
            _loginInfoProvider = loginInfoProvider;
        }
        
        protected override void ConfigureLoginModePopup()
        {
            // The three checks are independent, so any combination of providers can appear; if
            // none is supported, no provider buttons are added.
            if (_loginInfoProvider.FacebookLoginSupported)
            {
                Popup.WithFacebook();
            }

            if (_loginInfoProvider.OneConnectLoginSupported)
            {
                Popup.WithOneConnect();
            }

            if (_loginInfoProvider.AppleLoginSupported)
            {
                Popup.WithApple();
            }
        }

        protected override void OnLoginModeSelected(LoginMode loginMode)
        {
            // No login starts here; the event travels up to parent controllers, which act on the
            // chosen mode.
            DispatchBubblingEvent(new LoginRequestedEvent(loginMode));
        }
    }
}
