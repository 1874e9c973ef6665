/*
 * Login-mode popup for the standalone tutorial. It adds a Facebook, OneConnect or Apple entry for
 * each one the login info provider reports as supported. When one is picked, it dispatches a
 * bubbling LoginRequestedEvent carrying that mode instead of logging in itself.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Login;
using BB.Features.Login.Common;
using BB.App.Login;
using EventStream;
using JetBrains.Annotations;

namespace BB.App.StandaloneTutorial
{
    [UsedImplicitly]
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

        /// <summary>
        /// Each check is independent. With none supported, this method adds no entries to the
        /// popup.
        /// </summary>
        protected override void ConfigureLoginModePopup()
        {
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

        /// <summary>
        /// The login itself is left to whichever ancestor handles LoginRequestedEvent as it bubbles
        /// up.
        /// </summary>
        protected override void OnLoginModeSelected(LoginMode loginMode)
        {
            DispatchBubblingEvent(new LoginRequestedEvent(loginMode));
        }
    }
}
