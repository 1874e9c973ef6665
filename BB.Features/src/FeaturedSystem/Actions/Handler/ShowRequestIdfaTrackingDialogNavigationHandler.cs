/*
 * Shows the system's tracking-authorization dialog from a link action and then records the user's
 * choice. The returned result interrupts the parent popup. When it runs, the dialog result is sent
 * to the status-update command, and if tracking was authorized on the Facebook platform, a relogin
 * is requested by raising the close-session event. The token is checked after each awaited step,
 * so cancellation stops the chain before any later step runs.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.Idfa;
using BB.Features.Idfa.Commands;
using BB.Features.Session;
using Core;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    internal class ShowRequestIdfaTrackingDialogNavigationHandler : IShowRequestIdfaTrackingDialogNavigationHandler
    {
        private readonly IIdfaTrackingFacade _idfaTrackingFacade;
        private readonly IUpdateIdfaStatusCommand _updateIdfaStatusCommand;
        private readonly AuthenticatedSession _authenticatedSession;
        private readonly ISessionEventAggregator _sessionEventAggregator;

        public ShowRequestIdfaTrackingDialogNavigationHandler(
            IIdfaTrackingFacade idfaTrackingFacade, IUpdateIdfaStatusCommand updateIdfaStatusCommand, 
            AuthenticatedSession authenticatedSession, ISessionEventAggregator sessionEventAggregator)
        {
            _idfaTrackingFacade = idfaTrackingFacade;
            _updateIdfaStatusCommand = updateIdfaStatusCommand;
            _authenticatedSession = authenticatedSession;
            _sessionEventAggregator = sessionEventAggregator;
        }
        
        public LinkActionHandlingResult Navigate(CancellationToken token)
        {
            return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt, 
                () => RequestTrackingAuthorizationAsync(token));
        }
        
        private async Task RequestTrackingAuthorizationAsync(CancellationToken token)
        {
            OperationResult<IdfaTrackingStatus> result = await _idfaTrackingFacade.ShowRequestTrackingDialogAsync(token);
            // A cancelled dialog or a cancelled token ends the flow without storing any status.
            if (result.IsCancelled || token.IsCancellationRequested)
                return;

            IdfaTrackingStatus status = result.Result;
            // The status is stored even when it is not Authorized. Only the relogin step depends
            // on its value.
            await _updateIdfaStatusCommand.ExecuteAsync(status, token);
            if (token.IsCancellationRequested)
                return;

            // Only the Authorized and Facebook combination closes the session; every other status
            // or platform leaves it open.
            if (status == IdfaTrackingStatus.Authorized && _authenticatedSession.Platform == Platform.Facebook)
                _sessionEventAggregator.CloseSession.Raise(Session.Reason.ReloginRequested("Idfa status evaluated"));
        }
    }
}
