/*
 * Buys coins through the purchase API for a given coin amount and returns the reward models
 * created by that purchase. The API call runs inside an execution strategy that logs AppException.
 * When the call completes, the rewards are looked up in the repository by the group id from the
 * response; otherwise an empty result is returned.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Execution;
using BB.Features.Communication;
using BB.Features.Communication.Purchase;
using BB.Features.Communication.Purchase.Model;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using Core;
using Core.Utils;
using XLog;

namespace BB.Features.Credits.CreditsToCoinsConverter.Commands
{
    public class PurchaseCoinsCommand : IPurchaseCoinsCommand
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(PurchaseCoinsCommand));

        private readonly IPurchaseApi _purchaseApi;
        private readonly IRewardsRepository _repository;
        private readonly IExecutionStrategy<PurchaseResponse> _executionStrategy;

        public PurchaseCoinsCommand(IPurchaseApi purchaseApi, IRewardsRepository repository)
        {
            _purchaseApi = purchaseApi;
            _repository = repository;
            // AppException is routed to OnAppExceptionAsync, which only logs the error and returns
            // a completed task.
            _executionStrategy = new ExecutionStrategyBuilder()
                .OnException<AppException>(OnAppExceptionAsync)
                .Return()
                .Build<PurchaseResponse>();
        }

        public async Task<OperationResult<RewardModel[]>> ExecuteAsync(ControllerBase controller, long coins, CancellationToken token)
        {
            var purchaseResult = await _executionStrategy.ExecuteAsync(
                () => _purchaseApi.PurchaseCoinsAsync(coins),
                token);
            if (purchaseResult.IsCompleted)
            {
                var groupId = purchaseResult.Result.RewardsGroupId;
                // Every reward in the repository whose GroupId matches is returned, so the result
                // can hold several rewards or none.
                var purchasedRewards = _repository.List()
                    .Where(r => r.GroupId == groupId)
                    .ToArray();
                return new OperationResult<RewardModel[]>(purchasedRewards);
            }

            // Built with no result, for a purchase that did not complete.
            return new OperationResult<RewardModel[]>();
        }

        private static Task OnAppExceptionAsync(Exception e)
        {
            Log.Error("Failed to purchase coins!", e);
            return TaskUtils.CompletedTask;
        }
    }
}
