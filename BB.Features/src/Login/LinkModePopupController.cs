/*
 * Popup controller that offers only the login providers the login info provider reports as
 * supported, and passes the chosen mode on to the link-or-login command.
 */
using BB.Commands;
using BB.Features.Communication;
using BB.Features.Login.Common;
using EventStream;

namespace BB.Features.Login
{
    public class LinkModePopupController : LoginModePopupControllerBase
    {
        private readonly ILoginInfoProvider _loginInfoProvider;
        private readonly ILinkOrLoginCommand _linkOrLoginCommand;

        public LinkModePopupController(
            LoginModePopupControllerParameters parameters,
            IShowPopupCommand showPopupCommand,
            ILoginInfoProvider loginInfoProvider,
            IEventStream eventStream,
            ILinkOrLoginCommand linkOrLoginCommand
        ) : base(parameters, showPopupCommand, eventStream)
        {
            _loginInfoProvider = loginInfoProvider;
            _linkOrLoginCommand = linkOrLoginCommand;
        }

        /// <summary>
        /// Each provider is checked on its own, so any mix of options can appear, including none.
        /// The order of the checks is the order in which the options are added.
        /// </summary>
        protected override void ConfigureLoginModePopup()
        {
            if (_loginInfoProvider.FacebookLoginSupported)
                Popup.WithFacebook();
            if (_loginInfoProvider.OneConnectLoginSupported)
                Popup.WithOneConnect();
            if (_loginInfoProvider.AppleLoginSupported)
                Popup.WithApple();
        }

        protected override void OnLoginModeSelected(LoginMode loginMode)
        {
            // Sends the popup's LoginData with the selected mode, and this class's name as the
            // third argument.
            _linkOrLoginCommand.Execute(loginMode, LoginData, nameof(LinkModePopupController));
        }
    }
}
