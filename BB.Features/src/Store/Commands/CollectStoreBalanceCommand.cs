/*
 * Requests the current store balance from the server and hands the returned store_balance to the
 * balance repository. The request runs through a network strategy built fresh for each call, set
 * to show a connection-lost popup when there is no internet and an error popup with code 100707 on
 * recoverable failures. A token already cancelled on entry, or a cancelled request result, ends
 * with OperationResult.Cancelled and leaves the repository untouched.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.Store.Common;
using BB.Features.Store.Communication;
using BB.Features.Store.Communication.Dtos;
using Core;
using XLog;

namespace BB.Features.Store.Commands
{
    internal class CollectStoreBalanceCommand : ICollectStoreBalanceCommand
    {
        private static readonly Logger Log = StoreFeature.GetLogger(nameof(CollectStoreBalanceCommand));

        private readonly IStoreApi _storeApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IStoreBalanceRepository _storeBalanceRepository;

        public CollectStoreBalanceCommand(IStoreApi storeApi,
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IStoreBalanceRepository storeBalanceRepository)
        {
            _storeApi = storeApi;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _storeBalanceRepository = storeBalanceRepository;
        }

        public async Task<IOperationResult> ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken)
        {
            // Checked before any builder is created, so an already cancelled call shows no popup
            // and sends no request.
            if (cancellationToken.IsCancellationRequested)
            {
                return OperationResult.Cancelled;
            }

            Log.Debug("Send request store/checkBalanceUpdate");

            // The builder gets both popup handlers before Build, and the API call is passed as a
            // lambda so the strategy starts the request itself.
            var balanceUpdateResult = await _networkExecutionStrategyBuilderFactory.Invoke()
                .ShowConnectionLostPopupIfNoInternet(viewContext, cancellationToken)
                .ShowErrorPopupIfRecoverableException(100707, viewContext,
                    cancellationToken, "Store/checkBalanceUpdate is failed.")
                .Build<StoreCheckBalanceUpdateResponseDto>()
                .ExecuteAsync(() => _storeApi.GetStoreBalanceAsync(), cancellationToken);

            // Only IsCancelled is checked; every other outcome is treated as a usable response
            // whose Result is read below.
            if (balanceUpdateResult.IsCancelled)
            {
                Log.Debug("Request store/checkBalanceUpdate is failed");

                return OperationResult.Cancelled;
            }

            Log.Debug("Request store/checkBalanceUpdate is success");

            // The repository changes only on this success path, after the response has arrived.
            _storeBalanceRepository.Collect(balanceUpdateResult.Result.store_balance);

            return OperationResult.Completed;
        }
    }
}
