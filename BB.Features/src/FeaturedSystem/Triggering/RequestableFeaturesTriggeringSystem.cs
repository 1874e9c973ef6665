/*
 * Asks the server for the feature bound to one event trigger and shows it at once. The request
 * runs under a spinner overlay, using a network strategy that shows a connection-lost popup when
 * there is no internet and an error popup for recoverable exceptions. Both popups appear in a
 * child view context. The response must hold at least one feature. The first one is turned into a
 * model and handed to the feature processor, whose boolean outcome becomes Completed or Cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication.Features;
using BB.Features.Communication.Features.Model;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Processing;
using Core;

namespace BB.Features.FeaturedSystem.Triggering
{
	internal class RequestableFeaturesTriggeringSystem : IRequestableFeaturesTriggeringSystem
	{
		/// <summary>
		/// Error codes reported to the error handler: one for a recoverable request failure, one
		/// for an empty response and one for a response with more than one feature.
		/// </summary>
		private const int RetrievingTriggeredFeaturesErrorCode = 15865;
		private const int NoFeatureForTriggerReceivedErrorCode = 15866;
		private const int SingleFeatureForTriggerReceivedErrorCode = 15867;

		private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
		private readonly IFeaturesApi _featuresApi;
		private readonly IFeatureFactory _featureFactory;
		private readonly IFeatureProcessor _featureProcessor;
		private readonly IOverlayFactory _overlayFactory;
		private readonly IErrorHandler _errorHandler;

		public RequestableFeaturesTriggeringSystem
		(
			Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
			IFeaturesApi featuresApi,
			IFeatureFactory featureFactory,
			IFeatureProcessor featureProcessor,
			IOverlayFactory overlayFactory,
			IErrorHandler errorHandler
		)
		{
			_networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
			_featuresApi = featuresApi;
			_featureFactory = featureFactory;
			_featureProcessor = featureProcessor;
			_overlayFactory = overlayFactory;
			_errorHandler = errorHandler;
		}

		public async Task<IOperationResult> TriggerSingleFeatureAsync
		(
			RequestableFeaturesParams parameters,
			ControllerBase controller,
			IViewContext viewContext,
			CancellationToken token
		)
		{
			var trigger = parameters.Trigger;

			FeatureDto featureDto;
			// The child context hosts the error popups and, like the spinner, is disposed before
			// the feature is processed.
			using (var errorContext = viewContext.CreateChild())
			{
				using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
				{
					var getFeatureOperation = await
						_networkExecutionStrategyBuilderFactory()
							.ShowConnectionLostPopupIfNoInternet(errorContext, token)
							.ShowErrorPopupIfRecoverableException(RetrievingTriggeredFeaturesErrorCode, errorContext, token)
							.Build<GetByEventIdResponse>()
							.ExecuteAsync(() => _featuresApi.GetByEventIdAsync(trigger), token);

					if (getFeatureOperation.IsCancelled || token.IsCancellationRequested)
					{
						return OperationResult.Cancelled;
					}

					if (!await ValidateSingleResultAsync(trigger, getFeatureOperation.Result, errorContext, token))
					{
						return OperationResult.Cancelled;
					}

					// Indexing 0 follows validation, which rejected an empty array; any extra
					// features are dropped.
					featureDto = getFeatureOperation.Result.features[0];
				}
			}

			var featureModel = _featureFactory.Create(featureDto);

			// The feature is processed outside the overlay, with the original view context and
			// false as the last argument.
			return await _featureProcessor.ProcessFeaturesImmediatelyAsync(controller, new[] {featureModel}, viewContext, false)
				? OperationResult.Completed
				: OperationResult.Cancelled;
		}

		private async Task<bool> ValidateSingleResultAsync
		(
			EventTrigger trigger,
			GetByEventIdResponse featuresResponse,
			IViewContext viewContext,
			CancellationToken token
		)
		{
			var receivedAmount = featuresResponse.features.Length;
			// An empty response shows an error popup and awaits it, so the caller returns
			// Cancelled only after that handling completes.
			if (receivedAmount == 0)
			{
				await _errorHandler.HandleWithErrorPopupAsync(
					new ReportableError(
						NoFeatureForTriggerReceivedErrorCode,
						$"Empty get features response received for event id: {(int) trigger}."
					),
					viewContext,
					token
				);
				return false;
			}

			// More than one feature is only reported, without a popup, and validation still
			// passes.
			if (receivedAmount > 1)
			{
				_errorHandler.Handle(
					new ReportableError(
						SingleFeatureForTriggerReceivedErrorCode,
						$"Multiple features received for event id: {(int) trigger}."
					)
				);
			}

			return true;
		}
	}
}
