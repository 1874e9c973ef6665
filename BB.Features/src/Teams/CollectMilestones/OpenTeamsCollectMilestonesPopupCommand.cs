/*
 * Shows the teams milestone-collection popup. It fetches the collectable milestones (or takes a
 * given list), preloads the teams resource package, claims all their bonuses in one batch and
 * drops duplicate milestone indexes before opening the popup controller. Afterwards it may
 * dispatch a collected event, hides the team badge indication and runs the teams rewards handler.
 * Each await is followed by a check of the controller's stop token, and a cancellation ends the
 * flow with a result that carries no value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Bonuses.Communication;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Loader;
using BB.Features.Rewards;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Common.Models;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Scene.V3;
using Ioc;

namespace BB.Features.Teams.CollectMilestones
{
	internal class OpenTeamsCollectMilestonesPopupCommand : IOpenTeamsCollectMilestonesPopupCommand
	{
		private readonly ICreateControllerCommand _createControllerCommand;

		private readonly IPreloadResourcesCommand _preloadResourcesCommand;

		private readonly IOverlayFactory _overlayFactory;

		private readonly IBonusService _bonusService;

		private readonly IRewardsHandler _rewardsHandler;

		private readonly ITeamsCommunicationService _teamsCommunicationService;

		private readonly ITeamsEventDispatcher _eventDispatcher;

		private readonly IErrorHandler _errorHandler;

		public OpenTeamsCollectMilestonesPopupCommand(ICreateControllerCommand createControllerCommand, IPreloadResourcesCommand preloadResourcesCommand, IOverlayFactory overlayFactory, IBonusService bonusService, IRewardsHandler rewardsHandler, ITeamsCommunicationService teamsCommunicationService, ITeamsEventDispatcher eventDispatcher, IErrorHandler errorHandler)
		{
			_createControllerCommand = createControllerCommand;
			_preloadResourcesCommand = preloadResourcesCommand;
			_overlayFactory = overlayFactory;
			_bonusService = bonusService;
			_rewardsHandler = rewardsHandler;
			_teamsCommunicationService = teamsCommunicationService;
			_eventDispatcher = eventDispatcher;
			_errorHandler = errorHandler;
		}

		/// <summary>
		/// Fetches the collectable milestones under its own spinner. That spinner is disposed
		/// before delegating, so the overload below shows a fresh one. A fetched list always counts
		/// as the current cycle (isPreviousCycle false).
		/// </summary>
		public async Task<OperationResult<Unit>> ExecuteAsync(ControllerBase controller, IViewContext viewContext, long? cycleId = null)
		{
			CancellationToken stopToken = controller.StopToken;
			TeamGameCycleMilestoneModel[] result;
			using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
			{
				IOperationResult<TeamGameCycleMilestoneModel[]> milestonesToCollectAsync = await _teamsCommunicationService.GetMilestonesToCollectAsync(viewContext, stopToken);
				if (milestonesToCollectAsync.IsCancelled || stopToken.IsCancellationRequested)
				{
					return new OperationResult<Unit>();
				}
				result = milestonesToCollectAsync.Result;
			}
			return await ExecuteAsync(result, controller, viewContext, isPreviousCycle: false, cycleId);
		}

		/// <summary>
		/// Runs the collection flow for a given list. The spinner's using block spans every step,
		/// so it stays up while the popup controller runs and while rewards are handled.
		/// </summary>
		public async Task<OperationResult<Unit>> ExecuteAsync(IReadOnlyList<TeamGameCycleMilestoneModel> models, ControllerBase controller, IViewContext viewContext, bool isPreviousCycle, long? cycleId = null)
		{
			CancellationToken stopToken = controller.StopToken;
			using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
			{
				// The teams package has to be loaded before the popup is built. If preloading
				// returns false, no bonus is claimed and no popup opens.
				if (!(await _preloadResourcesCommand.ExecuteAsync(PackageAttributes.Checkpoints.Teams, viewContext, stopToken, PreloadMode.AskForRetry, false)))
				{
					return new OperationResult<Unit>();
				}
				// Bonuses are claimed before deduplication, so the batch holds one bonus id per
				// incoming model, duplicates included. Only a cancelled result or a stop request
				// ends the flow here.
				if ((await _teamsCommunicationService.CollectBonusBatchAsync(models.SelectArray((TeamGameCycleMilestoneModel x) => x.BonusId), viewContext, stopToken)).IsCancelled || stopToken.IsCancellationRequested)
				{
					return new OperationResult<Unit>();
				}
				models = DiagnoseMilestones(models);
				TeamsCollectMilestonesPopupController.Parameters parameters = new TeamsCollectMilestonesPopupController.Parameters(models, isPreviousCycle);
				if ((await _createControllerCommand.CreateAndAddControllerAsync<TeamsCollectMilestonesPopupController, TeamsCollectMilestonesPopupController.Parameters, Unit>(controller, parameters, null, null, viewContext)).IsCancelled || stopToken.IsCancellationRequested)
				{
					return new OperationResult<Unit>();
				}
				// The event carries the indexes of the deduplicated models. Without a cycle id,
				// nothing is dispatched.
				if (cycleId.HasValue)
				{
					_eventDispatcher.DispatchMilestonesCollected(new TeamMilestonesCollectedEventModel(cycleId.Value, models.SelectArray((TeamGameCycleMilestoneModel x) => x.Index)));
				}
				// A list from a previous cycle hides the finished-journey badge; otherwise the
				// journey-in-progress badge is hidden.
				_eventDispatcher.DispatchTeamIndicationChanged(isPreviousCycle ? TeamBadgeIndicationType.FinishedJourney : TeamBadgeIndicationType.JourneyInProgress, isVisible: false);
				await _rewardsHandler.HandleAsync(controller, RewardEvent.Teams, RewardsHandlerSettings.TeamsRewardsHandlerSettings, viewContext);
				return stopToken.IsCancellationRequested ? new OperationResult<Unit>() : new OperationResult<Unit>(Unit.Nothing);
			}
		}

		/// <summary>
		/// Keeps one model per milestone index. All stops at the first index HashSet.Add rejects.
		/// On a duplicate, an error is reported and GroupBy keeps the first model of each index in
		/// order of first appearance, so indexes 1, 2, 2, 3 become 1, 2, 3. An empty or
		/// duplicate-free list is returned unchanged.
		/// </summary>
		private IReadOnlyList<TeamGameCycleMilestoneModel> DiagnoseMilestones(IReadOnlyList<TeamGameCycleMilestoneModel> models)
		{
			HashSet<int> uniqueIndexes = new HashSet<int>();
			if (!models.All((TeamGameCycleMilestoneModel m) => uniqueIndexes.Add(m.Index)))
			{
				_errorHandler.Handle(new ReportableError(118028, "Wrong milestones lifetime configuration", null));
				models = models.GroupBy((TeamGameCycleMilestoneModel x) => x.Index).SelectArray((IGrouping<int, TeamGameCycleMilestoneModel> x) => x.First());
			}
			return models;
		}
	}
}
