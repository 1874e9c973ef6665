/*
 * Handles the FacebookConnect and RequestPermission client methods, branching on the action's
 * method type. FacebookConnect raises a link-account event for Facebook when the player's
 * inventory already has an OAuth type. Otherwise it raises a social-login request whose login data
 * is built from the feature id. RequestPermission asks for the publish-actions permission behind a
 * spinner overlay and waits for the request to finish.
 */
namespace BB.Features.FeaturedSystem.Actions.Handler.ClientActionHandler
{
    using System.Linq;
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Features.Communication;
    using BB.Features.Communication.Authentication;
    using BB.Features.Communication.Authentication.LinkAccount;
    using BB.Features.Communication.Authentication.Model;
    using BB.Features.FeaturedSystem.Actions.Model;
    using BB.Features.Session;
    using BB.Features.SocialNetwork;

    public class SocialNetworkEventsClientMethodHandler : IClientMethodHandler
    {
        private readonly ISessionEventAggregator _sessionEventAggregator;
        private readonly ILinkAccountEventAggregator _linkAccountEventAggregator;
        /// <summary>
        /// CanHandle checks this array, so the switch in HandleAsync needs a case for each entry; a
        /// type added here without a case would be accepted and then do nothing.
        /// </summary>
        private readonly MethodType[] _supportedMethods = {MethodType.FacebookConnect, MethodType.RequestPermission};
        private readonly ICheckSocialNetworkPermissionCommand _checkSocialNetworkPermissionCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly GameSession _gameSession;

        public SocialNetworkEventsClientMethodHandler(ISessionEventAggregator sessionEventAggregator,
                                                      ILinkAccountEventAggregator linkAccountEventAggregator,
                                                      ICheckSocialNetworkPermissionCommand
                                                          checkSocialNetworkPermissionCommand,
                                                      IOverlayFactory overlayFactory,
                                                      GameSession gameSession)
        {
            _sessionEventAggregator = sessionEventAggregator;
            _linkAccountEventAggregator = linkAccountEventAggregator;
            _checkSocialNetworkPermissionCommand = checkSocialNetworkPermissionCommand;
            _overlayFactory = overlayFactory;
            _gameSession = gameSession;
        }

        public bool CanHandle(MethodType methodType)
        {
            return _supportedMethods.Contains(methodType);
        }

        public async Task HandleAsync(ClientMethodAction action, ControllerBase controllerBase,
                                      IViewContext viewContext)
        {
            switch (action.MethodData.Type)
            {
                case MethodType.FacebookConnect:
                    // Any OAuth type other than Undefined takes the link-account path, with
                    // LoginData.Irrelevant as its login data; only Undefined starts a social
                    // login.
                    if (_gameSession.UserInventory.OAuthType != OAuthType.Undefined)
                    {
                        _linkAccountEventAggregator.LinkAccount.Raise(new LinkAccountData(OAuthType.Facebook, LoginData.Irrelevant));
                    }
                    else
                    {
                        var loginData = LoginData.CreateFeaturedSystem(action.ComponentModel.FeatureId);
                        _sessionEventAggregator.SocialLoginRequested.Raise(loginData);
                    }

                    break;
                case MethodType.RequestPermission:
                    // The spinner stays up until the permission request task completes and is
                    // disposed even if that request throws.
                    using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
                    {
                        await _checkSocialNetworkPermissionCommand.RequestAsync(
                            BB.SocialNetwork.SocialNetworkPermission.PublishActions,
                            BB.SocialNetwork.SocialNetworkPermissionRequestSource.FromClientMethod);
                    }

                    break;
            }
        }
    }
}
