/*
 * Reveals a pick through the pick game API and turns the reply into a typed pick. ProcessPickAsync
 * calls RevealPickAsync, which makes the API call, converts the reply to a SpinResultModel and
 * checks it. The pick converter then maps that model to TModel, and the two are returned together
 * in a SelectionPick. A failure at any step yields an OperationResult with no result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Networking;
using BB.Slots.Common.Networking.Converters.SpinResult;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Communication;
using BB.Slots.Features.SelectionGames.Models;
using Core;

namespace BB.Slots.Features.SelectionGames.Services
{
	internal class DefaultSelectionPickProcessor<TModel> : ISelectionPickProcessor<TModel>
		where TModel : ISelectionPickModel
	{
		private readonly IPickGameApi _pickGameApi;
		private readonly ISlotErrorHandler _errorHandler;
		private readonly ISelectionPickConverter<TModel> _pickConverter;

		public DefaultSelectionPickProcessor(IPickGameApi pickGameApi,
		                                     ISlotErrorHandler errorHandler,
		                                     ISelectionPickConverter<TModel> pickConverter)
		{
			_pickGameApi = pickGameApi;
			_errorHandler = errorHandler;
			_pickConverter = pickConverter;
		}

		public async Task<OperationResult<SelectionPick<TModel>>> ProcessPickAsync(SlotModule module,
		                                                                           CancellationToken token,
		                                                                           ProcessEventRequestArgs args
		                                                                           = null)
		{
			var revealResult = await RevealPickAsync(module, token, args);

			if (revealResult.IsCompleted)
			{
				// The raw spin result is kept next to the converted model, so callers still have
				// all of it.
				return new OperationResult<SelectionPick<TModel>>(
					new SelectionPick<TModel>(_pickConverter.Convert(revealResult.Result), revealResult.Result));
			}

			return new OperationResult<SelectionPick<TModel>>();
		}

		private async Task<OperationResult<SpinResultModel>> RevealPickAsync(SlotModule module,
		                                                                     CancellationToken token,
		                                                                     ProcessEventRequestArgs args)
		{
			var result = await _pickGameApi.RevealPickAsync(module, args, token);

			// A reply that arrives after cancellation is dropped without being converted and
			// without an error report.
			if (result.IsCompleted && !token.IsCancellationRequested)
			{
				var model = SpinResultConverter.ToModel(result.Result);

				if (model.IsValid)
				{
					return new OperationResult<SpinResultModel>(model);
				}

				// An invalid model is reported to the error handler with code 657, then treated as
				// a failure like any other.
				_errorHandler.HandleError(657, "Spin result model is invalid.");
			}

			return new OperationResult<SpinResultModel>();
		}
	}
}
