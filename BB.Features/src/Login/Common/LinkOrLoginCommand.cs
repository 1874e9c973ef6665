/*
 * Turns a chosen login mode into one of two events, depending on the OAuth type already in the
 * current user inventory. With an Unknown OAuth type it builds a login reason from the mode, the
 * caller's reason text and the login data, then raises the close-session event with it. With any
 * other type it converts the mode to an OAuth type and raises a link-account event carrying that
 * type and the login data. The class only raises events and keeps no state of its own.
 */
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.LinkAccount;
using BB.Features.Communication.Utils;
using BB.Features.Session;

namespace BB.Features.Login.Common
{
    internal class LinkOrLoginCommand : ILinkOrLoginCommand
    {
        private readonly ILoginModeConverter _loginModeConverter;
        private readonly ISessionEventAggregator _sessionEventAggregator;
        private readonly ILinkAccountEventAggregator _linkAccountEventAggregator;
        private readonly GameSession _gameSession;

        public LinkOrLoginCommand(ILoginModeConverter loginModeConverter, 
            ISessionEventAggregator sessionEventAggregator, 
            ILinkAccountEventAggregator linkAccountEventAggregator,
            GameSession gameSession)
        {
            _loginModeConverter = loginModeConverter;
            _sessionEventAggregator = sessionEventAggregator;
            _linkAccountEventAggregator = linkAccountEventAggregator;
            _gameSession = gameSession;
        }
        
        public void Execute(
            LoginMode loginMode,
            LoginData loginData,
            string loginReason)
        {
            // Unknown is the only case that closes the session; every other OAuth type, Guest
            // included, takes the link-account path.
            switch (_gameSession.UserInventory.OAuthType)
            {
                case OAuthType.Unknown:
                    var reason = loginMode.CreateLoginReason(loginReason, loginData);
                    _sessionEventAggregator.CloseSession.Raise(reason);
                    break;
                default:
                    // Throws for any login mode the converter does not map, before any event is
                    // raised.
                    var oAuthType = _loginModeConverter.ConvertToOAuthType(loginMode);
                    var linkAccountData = new Communication.Authentication.Model.LinkAccountData(oAuthType, loginData);
                    _linkAccountEventAggregator.LinkAccount.Raise(linkAccountData);
                    break;
            }
        }
    }
}
