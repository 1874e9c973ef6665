/*
 * Shows the login popup for a chosen OAuth provider and, if the player confirms it, either links
 * that provider to the existing account or closes the current session with a login reason.
 * ExecuteAsync loads the popup under a spinner overlay and shows it with a behaviour that does not
 * close on a tap outside. It then disposes the popup and branches on the OAuth type already stored
 * in the session's user inventory. A failed load or a cancelled popup ends with
 * OperationResult.Cancelled, and no link or session event is raised.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.LinkAccount;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Communication.Utils;
using BB.Features.Login.Common;
using BB.Features.Login.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Session;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;

namespace BB.Features.Login
{
    public class ShowLoginPopupCommand : IShowLoginPopupCommand
    {
        private readonly IOverlayFactory _overlayFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ISessionEventAggregator _sessionEventAggregator;
        private readonly ILinkAccountEventAggregator _linkAccountEventAggregator;
        private readonly ILoginResourcesPathResolver _loginPathResolver;
        private readonly GameSession _gameSession;

        public ShowLoginPopupCommand(
            IOverlayFactory overlayFactory,
            ICreateResourceCommand createResourceCommand,
            IShowPopupCommand showPopupCommand,
            ISessionEventAggregator sessionEventAggregator,
            ILinkAccountEventAggregator linkAccountEventAggregator,
            ILoginResourcesPathResolver loginPathResolver,
            GameSession gameSession
        )
        {
            _overlayFactory = overlayFactory;
            _createResourceCommand = createResourceCommand;
            _showPopupCommand = showPopupCommand;
            _sessionEventAggregator = sessionEventAggregator;
            _linkAccountEventAggregator = linkAccountEventAggregator;
            _loginPathResolver = loginPathResolver;
            _gameSession = gameSession;
        }

        public async Task<IOperationResult> ExecuteAsync(
            OAuthType oAuthType,
            LoginSource loginSource,
            IViewContext viewContext,
            CancellationToken cancellationToken
        )
        {
            // A null popup means the resource load did not complete, so nothing is shown.
            var popup = await CreateLoginPopupAsync(oAuthType, viewContext, cancellationToken);
            if (popup == null)
                return OperationResult.Cancelled;

            var popupResult = await _showPopupCommand.ShowPopupAsync(popup,viewContext, cancellationToken,
                ShowingBehaviors.DefaultNoTapOutside);

            // The popup is disposed before its result is checked, so it is released on both the
            // cancel path and the confirm path.
            popup.Dispose();

            if (popupResult.IsCancelled)
                return OperationResult.Cancelled;

            // Only a popup result that is not cancelled reaches this point and triggers a link or
            // login.
            LinkOrLogin(oAuthType, loginSource);

            return OperationResult.Completed;
        }
        
        private async Task<ILoginPopup> CreateLoginPopupAsync(
            OAuthType oAuthType,
            IViewContext viewContext,
            CancellationToken cancellationToken
        )
        {
            // The using block disposes the spinner overlay when loading ends, whether the load
            // returns a popup, returns null or throws.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
            {
                var path = _loginPathResolver.GetLoginPopupPath(oAuthType);
                var popupResult = await _createResourceCommand.ExecuteAsync<ILoginPopup>(path, DownloadSettings.Default,
                    viewContext, cancellationToken).ThenDisposeResultIfCancelledAsync(cancellationToken);

                // Only a completed result is returned; any other outcome becomes null, which
                // ExecuteAsync treats as a cancellation.
                return popupResult.IsCompleted ? popupResult.Result : null;
            }
        }

        private void LinkOrLogin(OAuthType oAuthType, LoginSource loginSource)
        {
            var loginData = LoginData.Create(loginSource);

            // If the inventory already holds an OAuth type other than None, a link-account event
            // is raised for the new provider. Otherwise the session is closed with a reason built
            // from the chosen provider and the login data.
            var hasAuthType = _gameSession.UserInventory.OAuthType != OAuthType.None;
            if (hasAuthType)
            {
                _linkAccountEventAggregator.LinkAccount.Raise(new LinkAccountData(oAuthType, loginData));
            }
            else
            {
                var reason = oAuthType.CreateLoginReason("Featured system handler",loginData);
                _sessionEventAggregator.CloseSession.Raise(reason);
            }
        }
    }
}
