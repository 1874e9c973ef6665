/*
 * Runs credit refunds in two steps: asking the server for them, then claiming the refund rewards
 * through the rewards handler. Each step first sends an event-stream event unless its cancellation
 * signal is already set, without awaiting the send. Server calls pass through an execution
 * strategy built with an AppException handler.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Execution;
using BB.Features.Models.Rewards;
using BB.Features.Refund.Communication;
using BB.Features.Rewards;
using BB.Controllers;
using Core;
using EventStream;

namespace BB.Features.Refund
{
    public class RefundManager : IRefundManager
    {
        public RefundManager(IRewardsManager rewardsManager, IProcessRefundsApi processRefundsApi,
            IRewardsHandler rewardsHandler, IEventStream eventStream)
        {
            _rewardsManager = rewardsManager;
            _processRefundsApi = processRefundsApi;
            _rewardsHandler = rewardsHandler;
            _eventStream = eventStream;
            // Built once with OnException<AppException>().Return() and reused for every refund
            // request.
            _executionStrategy = new ExecutionStrategyBuilder()
                .OnException<AppException>()
                .Return()
                .Build<ProcessRefundsResponse>();
        }

        public Task RequestCreditsRefundAsync(int cityId, int inventoryRoundId, int sfsId,
            string roundPurchaseId, CancellationToken token)
        {
            // The send task is discarded, so the refund call starts without waiting for it.
            if (!token.IsCancellationRequested)
                _eventStream.SendAsync(GeneratedEvents.REQUEST_CREDITS_REFUND(false, sfsId, roundPurchaseId));
            return _executionStrategy.ExecuteAsync(
                () => _processRefundsApi.ProcessAsync(cityId, inventoryRoundId), token);
        }

        public Task ClaimCreditsRefundAsync(ControllerBase controller, IViewContext viewContext = null)
        {
            // ToArray takes a single snapshot, used for both the sum and the handler.
            var rewards = _rewardsManager.List(RewardEvent.Refund).ToArray();
            if (!controller.StopToken.IsCancellationRequested)
            {
                var refundSum = rewards.Sum(r => r.Amount);
                // The popup event is sent only when refunds total more than zero.
                if (refundSum > 0)
                    _eventStream.SendAsync(GeneratedEvents.SHOW_REFUND_POPUP(false, -1, string.Empty));
            }
            
            // The handler runs even when the controller is stopped or no refund rewards exist.
            return _rewardsHandler.HandleAsync(controller, rewards, viewContext: viewContext);
        }

        #region Private fields

        private readonly IRewardsManager _rewardsManager;
        private readonly IProcessRefundsApi _processRefundsApi;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IEventStream _eventStream;
        private readonly IExecutionStrategy<ProcessRefundsResponse> _executionStrategy;

        #endregion
    }
}
