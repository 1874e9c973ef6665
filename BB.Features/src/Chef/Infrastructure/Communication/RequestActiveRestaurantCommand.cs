/*
 * Fetches the active restaurant from the chef API through a network execution strategy and returns
 * the strategy's operation result unchanged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.ErrorHandling;
using BB.Features.Rewards;
using Core;
using BB.Controllers;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class RequestActiveRestaurantCommand : IRequestActiveRestaurantCommand
    {
        /// <summary>
        /// Kept as a factory and invoked once per ExecuteAsync call, so each call configures
        /// whatever builder instance the factory returns.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _builder;
        private readonly IChefApi _chefApi;

        public RequestActiveRestaurantCommand(Func<INetworkExecutionStrategyBuilder> builder, IChefApi chefApi)
        {
            _builder = builder;
            _chefApi = chefApi;
        }

        public Task<OperationResult<ChefGetActiveRestaurantResponseDto>> ExecuteAsync(IViewContext viewContext,
            CancellationToken token)
        {
            // The chain routes ApiResponseException code 410 to IgnoreIf and uses
            // GetActiveRestaurantError for the recoverable-error popup; no post-processing
            // follows, so the caller gets the OperationResult as the strategy yields it, completed
            // or not.
            return _builder()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410)
                .ShowErrorPopupIfRecoverableException(Errors.GetActiveRestaurantError, viewContext, token)
                .Build<ChefGetActiveRestaurantResponseDto>()
                .ExecuteAsync(async () => await _chefApi.GetActiveRestaurantAsync(), token);
        }
    }
}
