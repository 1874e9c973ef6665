/*
 * Decides which login options to offer by combining what the authenticated session supports with
 * which accounts the user already has.
 */
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Model;
using BB.Features.User;


namespace BB.Features.Login.Common
{
    internal class LoginInfoProvider : ILoginInfoProvider
    {
        private readonly AuthenticatedSession _authenticatedSession;
        private readonly IExistingAccountInfoProvider _existingAccountInfoProvider;

        public LoginInfoProvider(
            AuthenticatedSession authenticatedSession,
            IExistingAccountInfoProvider existingAccountInfoProvider)
        {
            _authenticatedSession = authenticatedSession;
            _existingAccountInfoProvider = existingAccountInfoProvider;
        }
        
        public bool FacebookLoginSupported => 
            _authenticatedSession.SupportsLogin.WithFacebook();

        /// <summary>
        /// OneConnect and Apple are offered only when supported and no such account exists yet;
        /// Facebook has no existing-account check.
        /// </summary>
        public bool OneConnectLoginSupported =>
            _authenticatedSession.SupportsLogin.WithOneConnect() && 
            !_existingAccountInfoProvider.HasOneConnectAccount;

        public bool AppleLoginSupported => 
            _authenticatedSession.SupportsLogin.WithApple() &&
            !_existingAccountInfoProvider.HasAppleAccount;

        /// <summary>
        /// For example, Facebook unsupported, OneConnect supported but already owned, and Apple
        /// unsupported gives false.
        /// </summary>
        public bool AnyLoginSupported =>
            FacebookLoginSupported || OneConnectLoginSupported || AppleLoginSupported;
    }
}
