/*
 * Opens the piggy main popup and, if it closes with a trigger result, passes that result's
 * parameters to the featured triggering system. Nothing happens when the service reports the piggy
 * unavailable. Otherwise the command waits for the modal BlockFeaturedSystem game state, using the
 * parent's stop token, and holds that state and a loading-monitoring scope while the popup runs. A
 * reopen result builds the popup again in a loop. Triggering starts only after both scopes are
 * disposed.
 */
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GameStates;
using BB.Features.LoadingMonitoring;
using BB.Features.Piggy.Common.Controllers;
using BB.Features.Piggy.Common.Data;
using BB.Features.Piggy.Common.Views;
using Core;
using Core.Network;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Piggy.Common
{
	internal class OpenPiggyCommand : IOpenPiggyCommand
	{
		private readonly IPiggyService _piggyService;
		private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
		private readonly IGameStateManager _gameStateManager;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

		public OpenPiggyCommand(IPiggyService piggyService, IFeaturedTriggeringSystem featuredTriggeringSystem, IGameStateManager gameStateManager, ICreateControllerCommand createControllerCommand,
			LoadingMonitoringEventAggregator loadingMonitoringEventAggregator)
		{
			_piggyService = piggyService;
			_featuredTriggeringSystem = featuredTriggeringSystem;
			_gameStateManager = gameStateManager;
			_createControllerCommand = createControllerCommand;
			_loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
		}

		public async Task ExecuteAsync(ControllerBase parent, PiggySource source, IViewContext viewContext)
		{
			if (!_piggyService.IsAvailable)
			{
				return;
			}

			CancellationToken token = parent.StopToken;
			// If this wait is cancelled, the method returns before the using block, so
			// gameStateOperation.Result is never disposed here.
			var gameStateOperation = await _gameStateManager.WaitAndSetModalStateAsync(GameStates.GameState.BlockFeaturedSystem, token);

			if (gameStateOperation.IsCancelled)
			{
				return;
			}

			OperationResult<PiggyMainPopupControllerResultBase> triggerResult;

			using (FeaturesLoadingMonitoringHelper.WrapFeatureOpening("piggy", _loadingMonitoringEventAggregator))
			using (gameStateOperation.Result)
			{
				do
				{
					// Each pass creates a new controller. A cancelled result or a cancelled parent
					// token leaves at once, disposing both scopes and triggering nothing.
					triggerResult = await _createControllerCommand.CreateAndAddControllerAsync<PiggyMainPopupController, PiggySource, PiggyMainPopupControllerResultBase>(parent, source, viewContext: viewContext);

					if (triggerResult.IsCancelled || token.IsCancellationRequested)
					{
						return;
					}

				} while (triggerResult.Result is PiggyMainPopupReopenResult);
			}

			if (triggerResult.Result is PiggyMainPopupTriggerResult triggerPiggyResult)
			{
				// This runs outside the using block, so the modal game state is already released
				// when triggering begins.
				await _featuredTriggeringSystem.TriggerAsync(triggerPiggyResult.TriggeringParams, parent);
			}
		}
	}
}
