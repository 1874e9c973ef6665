/*
 * Sends a reward choice to the server and retries until it gets the select response or gives up.
 * Each attempt first calls SelectAsync; if that does not complete, it asks for a stored answer
 * with GetSelectResponseAsync, then waits the configured delay. Both strategies share one linked
 * token source, so their error handlers can end the whole loop by cancelling it.
 */
using ApiCommunication.Exceptions;
using BB.Controllers;
using BB.Execution;
using BB.Features.ChooseYourReward.Common.Communication.Dto;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using Core;
using Core.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.ChooseYourReward.Common.Communication
{
  internal class ChooseYourRewardCommunicationService :
    IChooseYourRewardCommunicationService
  {
    private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
    private readonly IChooseYouRewardApi _api;
    private readonly IChooseYourRewardSelectModelConverter _converter;
    private readonly IChooseYourRewardDynamicConfig _chooseYourRewardDynamicConfig;
    private readonly IErrorHandler _errorHandler;

    public ChooseYourRewardCommunicationService(
      Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
      IChooseYouRewardApi api,
      IChooseYourRewardSelectModelConverter converter,
      IChooseYourRewardDynamicConfig chooseYourRewardDynamicConfig,
      IErrorHandler errorHandler)
    {
      this._networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
      this._api = api;
      this._converter = converter;
      this._chooseYourRewardDynamicConfig = chooseYourRewardDynamicConfig;
      this._errorHandler = errorHandler;
    }

    public async Task<IOperationResult<ChooseYourRewardSelectModel>> RequestSelectAsync(
      string uuid,
      int setOptionId,
      IViewContext viewContext,
      CancellationToken stopToken)
    {
      int retryAttemptNumber = 0;
      // A linked source lets error handlers cancel the loop without cancelling the caller's
      // stopToken.
      CancellationTokenSource tokenSource = CancellationTokenSource.CreateLinkedTokenSource(stopToken);
      CancellationToken token = tokenSource.Token;
      using (tokenSource)
      {
        // Error code 410 on select cancels the loop, so the method returns a failed result with no
        // retry.
        IExecutionStrategy<ChooseYourRewardSelectResponseDto> strategy = this._networkExecutionStrategyBuilderFactory().ShowConnectionLostPopupIfNoInternet(viewContext, token).ExecuteIf<ApiResponseException>(e =>
        {
          tokenSource.Cancel();
          return Task.CompletedTask;
        }, e => e.ErrorCode == 410L).IgnoreIfRecoverableException(Errors.ChooseYourRewardRequestSelectError).Build<ChooseYourRewardSelectResponseDto>();
        // The recovery strategy also stops on 410, ignores error 56001 so the loop can retry, and
        // on a recoverable error cancels the loop and shows an error popup.
        IExecutionStrategy<ChooseYourRewardSelectResponseDto> recoveryStrategy = this._networkExecutionStrategyBuilderFactory().ShowConnectionLostPopupIfNoInternet(viewContext, token).ExecuteIf<ApiResponseException>(e =>
        {
          tokenSource.Cancel();
          return Task.CompletedTask;
        }, e => e.ErrorCode == 410L).IgnoreIf<ApiResponseException>(e => e.ErrorCode == 56001L).ExecuteIfRecoverableException(Errors.ChooseYourRewardGetSelectResponseError, e =>
        {
          tokenSource.Cancel();
          // Uses stopToken because the linked token was just cancelled, and the popup must still
          // be able to show.
          return this._errorHandler.HandleWithErrorPopupAsync(new ReportableError(Errors.ChooseYourRewardGetSelectResponseError, ""), viewContext, stopToken, "Sorry, we are unable to process reward. Your reward will be recovered later.");
        }).Build<ChooseYourRewardSelectResponseDto>();
        // The condition is checked before each attempt, so RequestRetryTimes = 2 allows counts 0,
        // 1 and 2, giving three attempts.
        while (retryAttemptNumber <= this._chooseYourRewardDynamicConfig.RequestRetryTimes)
        {
          OperationResult<ChooseYourRewardSelectResponseDto> sendResult = await strategy.ExecuteAsync(() => this._api.SelectAsync(uuid, setOptionId), token);
          // Cancellation is checked after each await so a cancelled loop returns failure instead
          // of using a partial result.
          if (token.IsCancellationRequested)
            break;
          if (sendResult.IsCompleted)
            return new OperationResult<ChooseYourRewardSelectModel>(this._converter.Convert(sendResult.Result));
          OperationResult<ChooseYourRewardSelectResponseDto> recoveryResult = await recoveryStrategy.ExecuteAsync(() => this._api.GetSelectResponseAsync(uuid, setOptionId), token);
          if (token.IsCancellationRequested)
            break;
          if (recoveryResult.IsCompleted)
            return new OperationResult<ChooseYourRewardSelectModel>(this._converter.Convert(recoveryResult.Result));
          ++retryAttemptNumber;
          // The delay stops early on cancellation; the check below then leaves the loop.
          await Task.Delay(this._chooseYourRewardDynamicConfig.RequestRetryDelayMs).WithFastCancellationSafe(token);
          if (token.IsCancellationRequested)
            break;
        }
      }
      return new OperationResult<ChooseYourRewardSelectModel>();
    }
  }
}
