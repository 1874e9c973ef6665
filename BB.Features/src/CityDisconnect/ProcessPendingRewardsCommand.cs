/*
 * Processes a round that still has pending results and shows its outcome. First it preloads the
 * round-results popup assets, and it stops with a reported error if they fail to load. Then it
 * asks the server to process the round as a CheckUpdate. A refund round may show a refund popup,
 * and a result round shows the last-round-results popup in the old or extended UI. Every round
 * that gets this far then passes the response's rewards to the city-disconnect rewards handler,
 * with map rewards enabled. City progress is updated last.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Network;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.CityDisconnect.Converters;
using BB.Features.CityDisconnect.Popups;
using BB.Features.CityDisconnect.Popups.LastRoundResultsExtended;
using BB.Features.CityDisconnect.Popups.View;
using BB.Features.Communication;
using BB.Features.Communication.Converters;
using BB.Features.Communication.EndRound;
using BB.Features.Communication.EndRound.Model;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Rewards.Converters;
using BB.Features.Resources.Loader;
using BB.Features.Views.Generic;
using BB.UI.ShowingBehavior;
using Core;
using EventStream;
using Monosyne;
using PackageAttributes;

namespace BB.Features.CityDisconnect
{
	internal class ProcessPendingRewardsCommand : IProcessPendingRewardsCommand
	{
		private readonly IProcessRoundCommand _processRoundCommand;
		private readonly ICreateRoundRefundPopupCommand _createRoundRefundPopupCommand;
		private readonly IShowPopupCommand _showPopupCommand;
		private readonly IShowLastRoundResultsPopupCommand _showLastRoundResultsPopupCommand;
		private readonly IShowLastRoundResultsExtendedPopupCommand _showLastRoundResultsExtendedPopupCommand;
		private readonly IEventStream _eventStream;
		private readonly ICityProgressHandler _cityProgressHandler;
		private readonly IRoundSpendingsHandler _roundSpendingsHandler;
		private readonly ICityDisconnectRewardsHandler _cityDisconnectRewardsHandler;
		private readonly IPreloadResourcesCommand _preloadResourcesCommand;
		private readonly IErrorHandler _errorHandler;

		public ProcessPendingRewardsCommand(IRewardsHandler rewardsHandler, IProcessRoundCommand processRoundCommand, ICreateRoundRefundPopupCommand createRoundRefundPopupCommand, IShowPopupCommand showPopupCommand,
			IShowLastRoundResultsPopupCommand showLastRoundResultsPopupCommand, IShowLastRoundResultsExtendedPopupCommand showLastRoundResultsExtendedPopupCommand, IEventStream eventStream,
			ICityProgressHandler cityProgressHandler, IRoundSpendingsHandler roundSpendingsHandler, ICityDisconnectRewardsHandler cityDisconnectRewardsHandler,
			IPreloadResourcesCommand preloadResourcesCommand, IErrorHandler errorHandler)
		{
			_processRoundCommand = processRoundCommand;
			_createRoundRefundPopupCommand = createRoundRefundPopupCommand;
			_showPopupCommand = showPopupCommand;
			_showLastRoundResultsPopupCommand = showLastRoundResultsPopupCommand;
			_showLastRoundResultsExtendedPopupCommand = showLastRoundResultsExtendedPopupCommand;
			_eventStream = eventStream;
			_cityProgressHandler = cityProgressHandler;
			_roundSpendingsHandler = roundSpendingsHandler;
			_cityDisconnectRewardsHandler = cityDisconnectRewardsHandler;
			_preloadResourcesCommand = preloadResourcesCommand;
			_errorHandler = errorHandler;
		}
		
		public async Task ExecuteAsync(PendingResultModel pendingResult, ControllerBase controller, CancellationToken token)
		{
			// TryOnce mode means the preload is attempted a single time. A failure reports the
			// error and skips all later steps, including reward handling.
			var areAssetsLoaded = await _preloadResourcesCommand.ExecuteAsync(Checkpoints.RoundResultsPopup, controller.ViewContext, token, PreloadMode.TryOnce, false);
			if (!areAssetsLoaded)
			{
				_errorHandler.Handle(new ReportableError(Errors.BingoRoundResultsPopupAssetsNotLoaded, "Processing pending rewards error. Assets for Checkpoints.RoundResultsPopup were not loaded."));
				return;
			}
			
			// A cancelled result ends the method here. ProcessRoundCommand's error handlers have
			// already reported any failure, so no further reporting is done.
			var processRoundResult = await _processRoundCommand.ExecuteAsync(pendingResult.RoundId, TriggerSource.CheckUpdate, false, controller.ViewContext, token);
			if (processRoundResult.IsCancelled)
			{
				return;
			}
			
			var processRewardsResponse = processRoundResult.Result.Data;
			// The server response, not local state, decides whether the extended popups and the
			// new-UI reward settings are used.
			bool newUiEnabled = processRewardsResponse.is_new_refund_popup_ui_enabled;

			if (pendingResult.RoundType == RoundResultType.Refund)
			{
				// The refund popup appears only when there are refunds, and either the refund is
				// not a tournament refund or the round did not end by an automatic disconnect. For
				// example, a tournament refund with DisconnectAuto shows no popup even if refunds
				// exist.
				if ((!processRewardsResponse.tournament_refund 
				    || pendingResult.RoundEvent != DisconnectRoundState.DisconnectAuto) 
				    && processRewardsResponse.refunds.Any())
				{
					await ShowRoundRefundPopupAsync(processRewardsResponse, controller.ViewContext, pendingResult.RoundEvent, token);
				}
			}
			else if (pendingResult.RoundType == RoundResultType.Result)
			{
				// For a result round, the stored round spendings are cleared. The pending round id
				// is copied onto the response before it is shown. A round type that is neither
				// Refund nor Result shows no popup.
				_roundSpendingsHandler.RemoveRoundSpendingsFromRepository();
				processRewardsResponse.round_id = pendingResult.RoundId;
				await ShowLastRoundResultsPopupAsync(newUiEnabled, processRewardsResponse.city_id, processRewardsResponse, controller.ViewContext, token);
			}
			
			// This step runs after any popup has been awaited, so rewards are handled once the
			// popup has finished. The response object serves directly as the reward enumerator.
			await _cityDisconnectRewardsHandler.HandleAsync(controller, processRewardsResponse, true, newUiEnabled);
			_cityProgressHandler.HandleCityProgress(CityProgressDataConverter.ConvertToCityProgressesModels(processRewardsResponse.city_progress));
		}

		private async Task ShowRoundRefundPopupAsync(ProcessRoundResponse processRewardsResponse, IViewContext viewContext, DisconnectRoundState roundEvent, CancellationToken token)
		{
			var rewards = processRewardsResponse.refunds.Select(r => RewardDataConverter.ToModel(r)).ToArray();

			var isUserWaitRoundState = RoundEventUtils.IsUserWaitingRoundState(roundEvent);
			// The popup command is told whether the round state is a user-waiting state. If
			// creation does not complete, no popup and no analytics event follow.
			var createRoundRefundPopupResult = await _createRoundRefundPopupCommand.ExecuteAsync(rewards, processRewardsResponse.city_id, viewContext, isUserWaitRoundState, false, token);
			if (createRoundRefundPopupResult.IsCompleted)
			{
				// The using block disposes the popup only after ShowPopupAsync has finished
				// awaiting it.
				using (var popup = createRoundRefundPopupResult.Result)
				{
					if (!token.IsCancellationRequested)
					{
						// The refund-popup event is sent without being awaited, and only when the
						// token has not been cancelled.
						_eventStream.SendAsync(GeneratedEvents.SHOW_REFUND_POPUP(true, -1, string.Empty));
					}

					// Any click closes the popup with Unit, which lets ShowPopupAsync complete.
					popup.Clicked += () => popup.DoClose(Unit.Nothing);

					await _showPopupCommand.ShowPopupAsync<Unit>(popup, viewContext, token);
				}
			}
		}
		
		private Task ShowLastRoundResultsPopupAsync(bool shouldShowNewUi, int cityId, IDataEnumerator<RewardDto> rewardEnumerator, IViewContext viewContext, CancellationToken token)
        {
            // Only rewards marked for display in the last-round popup are converted. All rewards,
            // displayed or not, still go to the rewards handler afterwards.
            var rewards = rewardEnumerator.Enumerate().Where(r => r.IsDisplayedInLastRoundResultsPopup()).Select(r => RewardDataConverter.ToModel(r)).ToArray();
            if (!shouldShowNewUi)
            {
                return _showLastRoundResultsPopupCommand.ExecuteAsync(rewards, cityId, viewContext, false, token);
            }
            return _showLastRoundResultsExtendedPopupCommand.ExecuteAsync(rewards, cityId, false, viewContext, token);
        }
    }
}
