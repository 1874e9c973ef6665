/*
 * Maps each login mode to the OAuth type used for linking, splitting social network login into a
 * limited or a full Facebook type.
 */
using System;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.SocialNetwork;

namespace BB.Features.Login
{
    public class LoginModeConverter : ILoginModeConverter
    {
        private readonly IFacebookLimitedChecker _facebookLimitedChecker;
        
        public LoginModeConverter(IFacebookLimitedChecker facebookLimitedChecker)
        {
            _facebookLimitedChecker = facebookLimitedChecker;
        }

        public OAuthType ConvertToOAuthType(LoginMode loginMode)
        {
            switch (loginMode)
            {
                case LoginMode.Guest: return OAuthType.Guest;
                case LoginMode.SocialNetwork: 
                    // The limited check runs on every conversion, so repeated calls for
                    // SocialNetwork can return different types.
                    return _facebookLimitedChecker.CheckLimited() 
                        ? OAuthType.FacebookLimited
                        : OAuthType.Facebook;
                case LoginMode.OneConnect: return OAuthType.OneConnect;
                case LoginMode.Apple: return OAuthType.Apple;
                default:
                    // Any mode outside the four handled ones throws instead of falling back to a
                    // default.
                    throw new ArgumentOutOfRangeException(nameof(loginMode), loginMode,null);
            }
        }
    }

}
