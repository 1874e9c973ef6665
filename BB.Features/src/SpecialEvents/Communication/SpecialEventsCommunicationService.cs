/*
 * Fetches the active special events through the network execution strategy. The strategy adds
 * connection-lost handling, an ignore rule for one API error code, and an error popup with a fixed
 * id for recoverable failures, and it forwards the caller's cancellation token.
 */
using ApiCommunication.Exceptions;
using BB.Controllers;
using BB.Features.ErrorHandling;
using Core;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.SpecialEvents.Communication
{
    internal class SpecialEventsCommunicationService : ISpecialEventsCommunicationService
    {
        private readonly Func<INetworkExecutionStrategyBuilder> _builder;
        private readonly ISpecialEventsApi _api;

        public SpecialEventsCommunicationService(Func<INetworkExecutionStrategyBuilder> builder, ISpecialEventsApi api)
        {
            _builder = builder;
            _api = api;
        }

        public Task<OperationResult<GetActiveSpecialEventsResponse>> GetActiveSpecialEventsAsync(IViewContext viewContext, CancellationToken token)
        {
            // An ApiResponseException whose ErrorCode is 410 is ignored, while the other handlers
            // use the view context and token to show their popups.
            return _builder()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410L)
                .ShowErrorPopupIfRecoverableException(141000, viewContext, token)
                .Build<GetActiveSpecialEventsResponse>()
                .ExecuteAsync(() => _api.GetActiveSpecialEventsAsync(), token);
        }
    }
}
