/*
 * Turns an account DTO into an AuthenticatedSession by choosing a fixed capability profile from
 * the account's OAuth type. Two settings objects gate the optional login providers: when
 * OneConnect or Apple sign-in is disabled, its flag becomes None, so OR-ing it in adds nothing.
 * The connect-gift flag comes from the account's game data. Only the Guest and default branches
 * pass it through; every other branch hard-codes false.
 */
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Login;
using BB.OneConnect;

namespace BB.Features.Communication
{
    public class AuthenticatedSessionFactory : IAuthenticatedSessionFactory
    {
        private readonly IBingoBlitzOneConnectSettings _bingoBlitzOneConnectSettings;
        private readonly IAppleSignInSettings _appleSignInSettings;

        public AuthenticatedSessionFactory(
            IBingoBlitzOneConnectSettings bingoBlitzOneConnectSettings,
            IAppleSignInSettings appleSignInSettings)
        {
            _bingoBlitzOneConnectSettings = bingoBlitzOneConnectSettings;
            _appleSignInSettings = appleSignInSettings;
        }

        public AuthenticatedSession Create(AccountDto accountDto)
        {
            // With OneConnect disabled this is None, so an expression such as Facebook |
            // oneConnectFeature leaves only Facebook.
            var oneConnectFeature = _bingoBlitzOneConnectSettings.OneConnectEnabled
                ? AuthFeatureTypes.OneConnect
                : AuthFeatureTypes.None;
            // Works the same way for Apple sign-in: when it is disabled, None drops Apple from
            // every login set below.
            var appleSignInFeature = _appleSignInSettings.Enabled
                ? AuthFeatureTypes.Apple
                : AuthFeatureTypes.None;
            // Read unconditionally, so accountDto.game must be non-null even for branches that
            // ignore the value.
            var connectGiftFeature = accountDto.game.connect_gift_available;
            
            // Each branch offers login with every provider other than the current one, and logout
            // with the current one. Example: a Guest account with OneConnect off and Apple on gets
            // supportsLogin = Facebook | Apple and supportsLogout = Guest.
            switch (accountDto.oAuth.type)
            {
                // A full Facebook session gets the social features: sharing, friends, user name,
                // avatar and native invites. It does not get guest tips or the login suggestion.
                case (OAuthType.Facebook):
                    return new AuthenticatedSession(
                        platform: Platform.Facebook, 
                        supportsSharing: true, 
                        supportsLogin: oneConnectFeature | appleSignInFeature,
                        supportsLogout: AuthFeatureTypes.Facebook,
                        supportsFriends: true,
                        supportsUserName: true,
                        supportsAvatar: true,
                        supportsBingoGuestTips: false,
                        supportsJoinElite: true,
                        supportsLoginSuggestion: false,
                        supportsNativeInvites: true,
                        supportsConnectGift: false);
                // Identical to the Facebook profile except that native invites are turned off.
                case (OAuthType.FacebookLimited):
                    return new AuthenticatedSession(
                        platform: Platform.Facebook, 
                        supportsSharing: true, 
                        supportsLogin: oneConnectFeature | appleSignInFeature,
                        supportsLogout: AuthFeatureTypes.Facebook,
                        supportsFriends: true,
                        supportsUserName: true,
                        supportsAvatar: true,
                        supportsBingoGuestTips: false,
                        supportsJoinElite: true,
                        supportsLoginSuggestion: false,
                        supportsNativeInvites: false,
                        supportsConnectGift: false);
                    // Facebook is always offered here, because it does not depend on a setting.
                    // Apple is offered only when it is enabled.
                    case (OAuthType.OneConnect):
                        return new AuthenticatedSession(
                            platform: Platform.OneConnect,
                            supportsSharing: false,
                            supportsLogin: AuthFeatureTypes.Facebook | appleSignInFeature,
                            supportsLogout: AuthFeatureTypes.OneConnect,
                            supportsFriends: false,
                            supportsUserName: false,
                            supportsAvatar: false,
                            supportsBingoGuestTips: true,
                            supportsJoinElite: true,
                            supportsLoginSuggestion: true,
                            supportsNativeInvites: true,
                            supportsConnectGift: false);
                    // Apple accounts map to Platform.Buffalo with no social features. The login
                    // set omits Apple because the user is already signed in with it.
                    case (OAuthType.Apple):
                        return new AuthenticatedSession(
                            platform: Platform.Buffalo, 
                            supportsSharing: false, 
                            supportsLogin: AuthFeatureTypes.Facebook | oneConnectFeature,
                            supportsLogout: AuthFeatureTypes.Apple,
                            supportsFriends: false,
                            supportsUserName: false,
                            supportsAvatar: false, 
                            supportsBingoGuestTips: true,
                            supportsJoinElite: true,
                            supportsLoginSuggestion: true, 
                            supportsNativeInvites: true,
                            supportsConnectGift: false);
                    // The only named branch where connect gift follows the account data. Every
                    // available provider is offered for login.
                    case (OAuthType.Guest):
                        return new AuthenticatedSession(
                            platform: Platform.Buffalo, 
                            supportsSharing: false, 
                            supportsLogin: AuthFeatureTypes.Facebook | oneConnectFeature | appleSignInFeature,
                            supportsLogout: AuthFeatureTypes.Guest,
                            supportsFriends: false, 
                            supportsUserName: false, 
                            supportsAvatar: false, 
                            supportsBingoGuestTips: true,
                            supportsJoinElite: true,
                            supportsLoginSuggestion: true, 
                            supportsNativeInvites: true,
                            supportsConnectGift: connectGiftFeature);
                default:
                    // Covers any other OAuth type. It matches Guest except that supportsLogout is
                    // default(AuthFeatureTypes), the enum's zero value.
                    return new AuthenticatedSession(
                        platform: Platform.Buffalo, 
                        supportsSharing: false, 
                        supportsLogin: AuthFeatureTypes.Facebook | oneConnectFeature | appleSignInFeature,
                        supportsLogout: default(AuthFeatureTypes),
                        supportsFriends: false, 
                        supportsUserName: false, 
                        supportsAvatar: false, 
                        supportsBingoGuestTips: true,
                        supportsJoinElite: true,
                        supportsLoginSuggestion: true, 
                        supportsNativeInvites: true,
                        supportsConnectGift: connectGiftFeature);
            }
        }
    }
}
