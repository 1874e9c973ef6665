/*
 * Creates the store popup view and, if the first attempt fails, reports the failure and retries
 * once with the skin path set to "base_template". ExecuteAsync calls CreatePopupAsync, which asks
 * the view factory for the popup with high download priority and disposes any view that finished
 * loading after cancellation. The fallback writes the new skin path back into the shared config
 * provider, so anything that reads SkinPath later also sees "base_template". No retry happens when
 * the token is cancelled or the skin is already "base_template"; an empty OperationResult is
 * returned instead.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Resources.Remote.Models;
using BB.Features.Store.Common;
using BB.Features.Store.ErrorHandling;
using BB.Features.Store.Models;
using BB.Features.Store.MainPopup.Views;
using Core;

namespace BB.Features.Store.MainPopup
{
  internal class CreateStorePopupWithRollbackCommand : ICreateStorePopupWithRollbackCommand
  {
    private readonly IStoreViewConfigProvider _storeViewConfigProvider;
    private readonly IStoreViewFactory _viewFactory;
    private readonly IErrorHandler _errorHandler;

    public CreateStorePopupWithRollbackCommand(IStoreViewConfigProvider storeViewConfigProvider,
      IStoreViewFactory viewFactory,
      IErrorHandler errorHandler)
    {
      _storeViewConfigProvider = storeViewConfigProvider;
      _viewFactory = viewFactory;
      _errorHandler = errorHandler;
    }

    public async Task<OperationResult<IStorePopupView>> ExecuteAsync(StoreModel storeModel, CancellationToken token)
    {
      OperationResult<IStorePopupView> storePopupViewResult = await CreatePopupAsync(token);
      if (storePopupViewResult.IsCompleted)
      {
        return storePopupViewResult;
      }

      // The error context is built before SkinPath is changed, so the report names the skin that
      // failed to load.
      var errorContext = new SkinStoreErrorContext(_storeViewConfigProvider.SkinPath, storeModel.GetStoreContext());
      _errorHandler.Handle(new ReportableError(
        100711,
        "Cannot load skin template.").WithErrorContext(errorContext));

      if (token.IsCancellationRequested)
      {
        return new OperationResult<IStorePopupView>();
      }

      // Without this guard a failing base template would be retried with itself, so at most one
      // retry happens.
      if (_storeViewConfigProvider.SkinPath == "base_template")
      {
        return new OperationResult<IStorePopupView>();
      }

      _storeViewConfigProvider.SkinPath = "base_template";
      return await CreatePopupAsync(token);
    }

    private async Task<OperationResult<IStorePopupView>> CreatePopupAsync(CancellationToken token)
    {
      OperationResult<IStorePopupView> result = await _viewFactory.CreateStorePopupAsync(DownloadSettings.WithHighPriority, token);
      if (token.IsCancellationRequested)
      {
        // Cancellation can arrive while the factory is finishing, and the returned result is then
        // empty, so a view that did load would be left undisposed without this step.
        if (result.IsCompleted)
        {
          result.Result.Dispose();
        }

        return new OperationResult<IStorePopupView>();
      }

      return result;
    }
  }
}
