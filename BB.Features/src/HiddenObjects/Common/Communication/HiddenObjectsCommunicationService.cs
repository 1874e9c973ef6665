/*
 * Wraps the raw API with network execution strategies and converts DTO responses into
 * SaveUpDataModel results. GetSaga, StartLevelRound and FinishLevelRound run visibly: their
 * strategy shows a connection-lost popup when there is no internet and an error popup for
 * recoverable exceptions, tagged with a per-call error code. These three then pass the converted
 * model's GameData to the data updater. CloseSaga, BuyEventSymbols and BuyHints run as silent
 * requests that carry only their error code and have no update step. Every call builds a fresh
 * strategy, and a cancelled call yields an empty OperationResult.
 */
#nullable enable

using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.HiddenObjects.Common.Communication.Dtos;
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Common.Dto;
using BB.Execution;
using Core;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling;

namespace BB.Features.HiddenObjects.Common.Communication
{
	internal class HiddenObjectsCommunicationService : IHiddenObjectsCommunicationService
	{
		/// <summary>
		/// Invoked once per request, so each request configures and builds its own strategy rather
		/// than sharing one builder.
		/// </summary>
		private readonly Func<INetworkExecutionStrategyBuilder>		_networkExecutionStrategyBuilderFactory;
		private readonly IHiddenObjectsApi							_hiddenObjectsApi;
		private readonly IHiddenObjectsConverter					_hiddenObjectsConverter;
		private readonly IHiddenObjectsDataUpdater					_hiddenObjectsDataUpdater;

		public HiddenObjectsCommunicationService(
			Func<INetworkExecutionStrategyBuilder>		networkExecutionStrategyBuilderFactory,
			IHiddenObjectsApi							hiddenObjectsApi,
			IHiddenObjectsConverter						hiddenObjectsConverter,
			IHiddenObjectsDataUpdater					hiddenObjectsDataUpdater)
		{
			_networkExecutionStrategyBuilderFactory	 = networkExecutionStrategyBuilderFactory;
			_hiddenObjectsApi						 = hiddenObjectsApi;
			_hiddenObjectsConverter					 = hiddenObjectsConverter;
			_hiddenObjectsDataUpdater				 = hiddenObjectsDataUpdater;
		}

		public Task<IOperationResult<SaveUpDataModel<GetSagaModel>>> GetSagaAsync(int hiddenObjectsId, IViewContext viewContext, CancellationToken token)
		{
			// Error codes run from 112000 to 112005, one per operation, and each is handed to the
			// strategy for that call's failure handling.
			return CallAndConvertAsync<SagaResponseDto, GetSagaModel>(
				() => _hiddenObjectsApi.GetSagaAsync(hiddenObjectsId, token),
				_hiddenObjectsConverter.ConvertToGetSagaModel,
				112000,
				viewContext,
				token,
				m => _hiddenObjectsDataUpdater.UpdateData(m.GameData)
			);
		}

		/// <summary>
		/// Silent variant: no view context is taken and no data update runs after conversion.
		/// </summary>
		public Task<IOperationResult<SaveUpDataModel<FeatureModel[]>>> CloseSagaAsync(int hiddenObjectsId, CancellationToken token)
		{
			return CallAndConvertSilentAsync<SaveUpResponseDto, FeatureModel[]>(
				() => _hiddenObjectsApi.CloseSagaAsync(hiddenObjectsId, token),
				_hiddenObjectsConverter.ConvertToFeatureModels,
				112001,
				token
			);
		}

		public Task<IOperationResult<SaveUpDataModel<LevelRoundModel>>> StartLevelRoundAsync(int hiddenObjectsId, int levelNumber, IViewContext viewContext, CancellationToken token)
		{
			return CallAndConvertAsync<LevelRoundResponseDto, LevelRoundModel>(
				() => _hiddenObjectsApi.StartLevelRoundAsync(hiddenObjectsId, levelNumber, token),
				_hiddenObjectsConverter.ConvertToLevelRoundModel,
				112002,
				viewContext,
				token,
				m => _hiddenObjectsDataUpdater.UpdateData(m.GameData)
			);
		}

		public Task<IOperationResult<SaveUpDataModel<FinishLevelRoundModel>>> FinishLevelRoundAsync(
			int hiddenObjectsId,
			int levelNumber,
			IReadOnlyCollection<ClickModel> clicks,
			LevelRoundTimeModel roundTime,
			int[] notDisplayedItems,
			IViewContext viewContext,
			CancellationToken token)
		{
			// Clicks and round time are converted to DTOs inside the lambda, so the conversion
			// happens each time the strategy invokes it, not when this method is called.
			return CallAndConvertAsync<FinishLevelRoundResponseDto, FinishLevelRoundModel>(
				() => _hiddenObjectsApi.FinishLevelRoundAsync(
					hiddenObjectsId,
					levelNumber,
					_hiddenObjectsConverter.ConvertToClickDtos(clicks),
					_hiddenObjectsConverter.ConvertToLevelRoundTimeDto(roundTime),
					notDisplayedItems,
					token
				),
				_hiddenObjectsConverter.ConvertToFinishLevelRoundModel,
				112003,
				viewContext,
				token,
				m => _hiddenObjectsDataUpdater.UpdateData(m.GameData)
			);
		}

		public Task<IOperationResult<SaveUpDataModel<FeatureModel[]>>> BuyEventSymbolsAsync(int hiddenObjectsId, CancellationToken token)
		{
			return CallAndConvertSilentAsync<SaveUpResponseDto, FeatureModel[]>(
				() => _hiddenObjectsApi.BuyEventSymbolsAsync(hiddenObjectsId, token),
				_hiddenObjectsConverter.ConvertToFeatureModels,
				112004,
				token
			);
		}

		public Task<IOperationResult<SaveUpDataModel<FeatureModel[]>>> BuyHintsAsync(int hiddenObjectsId, CancellationToken token)
		{
			return CallAndConvertSilentAsync<SaveUpResponseDto, FeatureModel[]>(
				() => _hiddenObjectsApi.BuyHintsAsync(hiddenObjectsId, token),
				_hiddenObjectsConverter.ConvertToFeatureModels,
				112005,
				token
			);
		}

		/// <summary>
		/// Builds the visible strategy: the connection-lost check is configured first, then the
		/// recoverable-error popup, before Build fixes the response type.
		/// </summary>
		private Task<IOperationResult<SaveUpDataModel<TModel>>> CallAndConvertAsync<TResponse, TModel>(
			Func<Task<TResponse>> executeFunc,
			Func<TResponse, SaveUpDataModel<TModel>> convertFunc,
			int errorCode,
			IViewContext viewContext,
			CancellationToken cancellationToken,
			Action<TModel>? afterConvertAction = null)
		{
			return CallStrategyAndConvertAsync<TResponse, TModel>(
				_networkExecutionStrategyBuilderFactory()
					.ShowConnectionLostPopupIfNoInternet(viewContext, cancellationToken)
					.ShowErrorPopupIfRecoverableException(errorCode, viewContext, cancellationToken)
					.Build<TResponse>(),
				executeFunc, convertFunc, cancellationToken, afterConvertAction
			);
		}

		/// <summary>
		/// Builds a silent strategy that needs no view context and passes no after-convert action,
		/// so these calls never update cached game data.
		/// </summary>
		private Task<IOperationResult<SaveUpDataModel<TModel>>> CallAndConvertSilentAsync<TResponse, TModel>(
			Func<Task<TResponse>> executeFunc,
			Func<TResponse, SaveUpDataModel<TModel>> convertFunc,
			int errorCode,
			CancellationToken cancellationToken)
		{
			return CallStrategyAndConvertAsync<TResponse, TModel>(
				_networkExecutionStrategyBuilderFactory()
					.ForSilentRequest(errorCode)
					.Build<TResponse>(),
				executeFunc, convertFunc, cancellationToken
			);
		}

		/// <summary>
		/// Shared tail of every call: it awaits the strategy, converts the raw response, and runs
		/// the optional side effect. The only outcome inspected here is IsCancelled.
		/// </summary>
		private static async Task<IOperationResult<SaveUpDataModel<TModel>>> CallStrategyAndConvertAsync<TResponse, TModel>(
			IExecutionStrategy<TResponse> executionStrategy,
			Func<Task<TResponse>> executeFunc,
			Func<TResponse, SaveUpDataModel<TModel>> convertFunc,
			CancellationToken cancellationToken,
			Action<TModel>? afterConvertAction = null)
		{
			var result = await executionStrategy.ExecuteAsync(executeFunc, cancellationToken);
			if (result.IsCancelled)
			{
				// The parameterless result is returned without calling convertFunc, so
				// result.Result is never read for a cancelled call.
				return new OperationResult<SaveUpDataModel<TModel>>();
			}

			var model = convertFunc(result.Result);
			// The after-convert action runs only when the model has data, so an empty converted
			// model leaves the stored game data untouched.
			if (model.HasData)
			{
				afterConvertAction?.Invoke(model.Data);
			}
			return new OperationResult<SaveUpDataModel<TModel>>(model);
		}
	}
}
