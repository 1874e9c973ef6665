/*
 * Fetches ingredient popup data for a chef from the server and shows it as the ingredient info
 * popup. The request runs through a network execution strategy and a base response handler. The
 * response is converted to a view model, the popup is built by the popup factory, and it is then
 * shown with a freshly created showing behavior. Each stage ends the command with a cancelled
 * result if it was cancelled or if the token fired.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Commands;
using BB.Controllers;
using BB.Execution;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Popup.IngredientInfoPopup;
using BB.Features.ErrorHandling;
using Core;

namespace BB.Features.Chef.External.Bsn.IngredientInfoPopup
{
	// ReSharper disable once UnusedType.Global
	internal class ShowChefNfcIngredientInfoPopupCommand : IShowChefNfcIngredientInfoPopupCommand
	{
		private readonly Func<IngredientInfoShowingBehaviorFactory> _showingBehaviorFactory;
		private readonly IChefNfcIngredientInfoPopupFactory _popupFactory;
		private readonly IShowPopupCommand _showPopupCommand;
		private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
		private readonly IChefApi _chefApi;
		private readonly IChefIngredientModelConverter _chefIngredientModelConverter;
		private readonly IChefBaseResponseHandler _baseResponseHandler;

		public ShowChefNfcIngredientInfoPopupCommand(IChefNfcIngredientInfoPopupFactory popupFactory, IShowPopupCommand showPopupCommand, IChefApi chefApi, 
			Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory, Func<IngredientInfoShowingBehaviorFactory> showingBehaviorFactory, 
			IChefIngredientModelConverter chefIngredientModelConverter, IChefBaseResponseHandler baseResponseHandler)
		{
			_popupFactory = popupFactory;
			_showPopupCommand = showPopupCommand;
			_chefApi = chefApi;
			_networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
			_showingBehaviorFactory = showingBehaviorFactory;
			_chefIngredientModelConverter = chefIngredientModelConverter;
			_baseResponseHandler = baseResponseHandler;
		}

		public async Task<IOperationResult> ExecuteAsync(ControllerBase controller, int chefId, int ingredientId,
			IViewContext viewContext, CancellationToken token)
		{
			// The strategy shows a connection-lost popup when offline, filters
			// ApiResponseException with error code 410 through IgnoreIf, and shows the
			// ingredient-data error popup for recoverable exceptions.
			var strategy = _networkExecutionStrategyBuilderFactory().ShowConnectionLostPopupIfNoInternet(viewContext, token)
				.IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410)
				.ShowErrorPopupIfRecoverableException(Errors.ChefGetIngredientPopupDataError, viewContext, token)
				.Build<ChefGetIngredientPopupResponseDto>();

			// The API call is passed as a lambda, so the strategy controls when and whether it
			// runs.
			var popupDataRequestOperation = await _baseResponseHandler.HandleResponseAsync(controller, strategy.ExecuteAsync(() => _chefApi.GetIngredientPopupDataAsync(chefId, ingredientId), token));
			if (popupDataRequestOperation.IsCancelled || token.IsCancellationRequested)
			{
				return OperationResult.Cancelled;
			}

			var viewModel = _chefIngredientModelConverter.Convert(chefId, popupDataRequestOperation.Result);
			var popupTransaction = await _popupFactory.CreatePopupAsync(chefId, viewModel, viewContext, token);
			if (popupTransaction.IsCancelled)
			{
				return OperationResult.Cancelled;
			}

			// The popup is disposed when this method returns, which happens only after
			// ShowPopupAsync has been awaited. The early cancelled return below also disposes it.
			using var popup = popupTransaction.Result;
			if (token.IsCancellationRequested)
			{
				return OperationResult.Cancelled;
			}
			return await _showPopupCommand.ShowPopupAsync(popup, viewContext, token, _showingBehaviorFactory().Create());
		}
	}
}
