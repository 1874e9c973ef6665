/*
 * Handles an incentive deep link by claiming it on the server and passing the delivery results on
 * for display. The work runs inside a network execution strategy built fresh for each link, which
 * shows a connection-lost popup when offline and an error popup for recoverable failures. The
 * server call and the result handling both run while the session-update lock is held.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.DeepLinks.Common;
using BB.Features.DeepLinks.Incentives.Api;
using BB.Features.ErrorHandling;
using BB.Utils;
using ServerSession = BB.Features.Communication.ServerSession;

namespace BB.Features.DeepLinks.Incentives
{
    public class IncentiveLinkProcessor : IDeepLinkProcessor
    {
        private readonly IIncentiveApi _incentiveApi;
        private readonly IIncentiveResultProcessor _incentiveResultProcessor;
        private readonly ISessionUpdateService _sessionUpdateService;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyFactory;

        public IncentiveLinkProcessor(IIncentiveApi incentiveApi, IIncentiveResultProcessor incentiveResultProcessor, ISessionUpdateService sessionUpdateService, Func<INetworkExecutionStrategyBuilder> executionStrategyFactory)
        {
            _incentiveApi = incentiveApi;
            _incentiveResultProcessor = incentiveResultProcessor;
            _sessionUpdateService = sessionUpdateService;
            _executionStrategyFactory = executionStrategyFactory;
        }
        
        public async Task<bool> HandleAsync(ControllerBase controller, DeepLinkInfoBase linkInfo)
        {
            // Other link types are declined so another processor can take them.
            if (!(linkInfo is IncentiveInfo incentiveLinkInfo))
            {
                return false;
            }

            // A new builder is requested from the factory for each link, so strategies are not
            // shared between calls. All steps use the controller's view context and stop token.
            await _executionStrategyFactory
                .Invoke()
                .ShowConnectionLostPopupIfNoInternet(controller.ViewContext, controller.StopToken)
                .ShowErrorPopupIfRecoverableException(Errors.PostIncentiveError, controller.ViewContext, controller.StopToken)
                .Build()
                .ExecuteAsync(() => HandleIncentiveLinkAsync(controller, incentiveLinkInfo), controller.StopToken);
            // Returns true once the strategy finishes, since the link was of this type and has
            // been handled.
            return true;
        }

        private async Task HandleIncentiveLinkAsync(ControllerBase controller, IncentiveInfo incentiveLinkInfo)
        {            
            // Held across the request and the result handling, so session updates cannot
            // interleave with claiming the incentive and showing its outcome.
            using (await _sessionUpdateService.LockAsync())
            {
                var res = await _incentiveApi.RequestIncentiveAsync(incentiveLinkInfo.IncentiveHash, incentiveLinkInfo.RequestIds);
                await _incentiveResultProcessor.HandleIncentivesResultAsync(controller, res.IncentivesDeliveringResults);
            }
        }
    }
}
