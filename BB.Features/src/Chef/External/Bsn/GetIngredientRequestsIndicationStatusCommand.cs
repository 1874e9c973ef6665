/*
 * Asks the chef API whether new ingredient requests exist, using a network execution strategy
 * built fresh for each call, and converts the response into an OperationResult<bool>.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.ErrorHandling;
using Core;

namespace BB.Features.Chef.External.Bsn
{
  internal class GetIngredientRequestsIndicationStatusCommand : IGetIngredientRequestsIndicationStatusCommand
  {
    private readonly IChefApi _chefApi;
    private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;

    public GetIngredientRequestsIndicationStatusCommand(IChefApi chefApi, Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory)
    {
      _chefApi = chefApi;
      _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
    }

    public async Task<IOperationResult<bool>> ExecuteAsync(CancellationToken token)
    {
      var result = await _networkExecutionStrategyBuilderFactory()
        .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410)
        .IgnoreIfRecoverableException(Errors.ChefGetIngredientRequestsIndicationError)
        .Build<ChefGetIngredientRequestsIndicationResponseDto>()
        .ExecuteAsync(() => _chefApi.GetIngredientRequestsIndicationAsync(), token);

      // On cancellation a parameterless OperationResult<bool> is returned, which callers check
      // through IsCancelled.
      if (result.IsCancelled || token.IsCancellationRequested)
      {
        return new OperationResult<bool>();
      }

      // Only the isNewRequestsAvailable flag of the response is kept.
      return new OperationResult<bool>(result.Result.isNewRequestsAvailable);
    }
  }
}
