/*
 * Runs the inbox redemption API call through an execution strategy. The strategy first offers a
 * connection-lost popup when there is no internet. It then hands ApiResponseException errors whose
 * code is in a fixed list to IInboxErrorHandlerCommand, and shows a recoverable-error popup using
 * GiftCenterAcceptMessagesError. The view context is kept open after handling.
 */
using System.Collections.Generic;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Exceptions;
using BB.Controllers;
using BB.Execution;
using BB.Features.Communication;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Actions.Handler;
using JetBrains.Annotations;

namespace BB.Features.GiftCenter.FeaturedSystem
{
    internal class InboxApiCallActionHandler : ApiCallActionHandler<InboxRedemptionResponse>, IInboxApiCallActionHandler
    {
        private readonly IInboxErrorHandlerCommand _inboxErrorHandlerCommand;

        public InboxApiCallActionHandler(
            IRequestConveyor conveyor,
            ServerSession serverSession,
            IInboxErrorHandlerCommand inboxErrorHandlerCommand,
            [NotNull, InstanceHandle(InstanceHandle.InstanceType.Factory)] System.Func<INetworkExecutionStrategyBuilder> networkExecutionFactory
        ) : base(conveyor, serverSession, networkExecutionFactory) 
        { 
            _inboxErrorHandlerCommand = inboxErrorHandlerCommand;
        }

        /// <summary>
        /// Returning false keeps the view context open once handling completes.
        /// </summary>
        protected override bool CloseContextAfterHandlingCompleted => false;

        protected override IExecutionStrategy<InboxRedemptionResponse> GetExecutionStrategy(IViewContext viewContext, 
            System.Threading.CancellationToken cancellationToken, ControllerBase controllerBase)
        {
            // The list is built on each call. Only these codes reach the inbox error handler
            // command; an ApiResponseException with any other code is not passed to it.
            var authErrors = new List<int>
            {
                8001,
                8000,
                8002,
                8003,
                8004,
                9011
            };
            
            return NetworkExecutionFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, cancellationToken)
                .ExecuteIf<ApiResponseException>(
                    e => _inboxErrorHandlerCommand.HandleAsync(controllerBase, (int)e.ErrorCode, viewContext), 
                    e => authErrors.Contains((int)e.ErrorCode))
                .ShowErrorPopupIfRecoverableException(Errors.GiftCenterAcceptMessagesError, viewContext, cancellationToken)
                .Build<InboxRedemptionResponse>();
        }
    }
}
