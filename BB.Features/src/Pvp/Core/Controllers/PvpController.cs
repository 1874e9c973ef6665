/*
 * Runs one PvP event session as a controller that finishes with Unit. On start it stores the event
 * id in the shared data context and subscribes to aggregator messages. It then runs one sequential
 * flow: show a spinner, fetch event info, download mandatory resources, build the popup view, open
 * the lobby child controller, show the popup, tell the server the event closed and trigger
 * features. While the popup is up, duel and lobby requests from the aggregator start duels and
 * reopen the lobby. Errors pass through HandleErrorAsync, which shows a popup and then continues,
 * aborts the flow by throwing, or cancels the controller.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Infra.Coordinators;
using BB.Features.Pvp.Common;
using BB.Features.Pvp.Core.Communication.Api;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Core.Factories;
using BB.Features.Pvp.Core.Views;
using BB.Features.Pvp.Duel;
using BB.Features.Pvp.Duel.Commands;
using BB.Features.Pvp.Lobby.Controllers;
using BB.Features.Pvp.Logging;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Core.Utils;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.Pvp.Core.Controllers
{
	internal class PvpController : ControllerWithResultBase<Unit>
	{
		public PvpController(
			PvpParameters           parameters,
			IPvpEventLogger        eventLogger,
			IPvpDataContext         context,
			IOverlayFactory         overlayFactory,
			IErrorHandler           errorHandler,
			ICreateControllerCommand createControllerCommand,
			IPvpViewsFactory    viewsFactory,
			IShowPopupCommand       showPopupCommand,
			Func<PvpShowingBehaviorFactory> showingBehaviorFactory,
			PvpEventAggregator      eventAggregator,
			IShowErrorPopupCommand  showErrorPopupCommand,
			IPvpCommunicationService communicationService,
			IPvpExecuteDuelCommand  executeDuelCommand,
			IPvpDownloadMandatoryResourcesCommand downloadMandatoryResourcesCommand,
			IPvpResourcesLazyLoader resourcesLazyLoader,
			IMusicCoordinator musicCoordinator,
			IFeaturedTriggeringSystem featuredTriggeringSystem)
		{
			_parameters						= parameters;
			_eventLogger                   = eventLogger;
			_overlayFactory                 = overlayFactory;
			_errorHandler                   = errorHandler;
			_createControllerCommand        = createControllerCommand;
			_viewsFactory                   = viewsFactory;
			_showPopupCommand               = showPopupCommand;
			_showingBehaviorFactory         = showingBehaviorFactory;
			_eventAggregator                = eventAggregator;
			_showErrorPopupCommand          = showErrorPopupCommand;
			_communicationService           = communicationService;
			_executeDuelCommand             = executeDuelCommand;
			_downloadMandatoryResourcesCommand = downloadMandatoryResourcesCommand;
			_resourcesLazyLoader			   = resourcesLazyLoader;
			_musicCoordinator               = musicCoordinator;
			_featuredTriggeringSystem       = featuredTriggeringSystem;
			_context                          = context;
		}

		#region Declaration`s

		private const string FailedToCreateLobbyViewErrorMessage = "Failed to create lobby view";
		private const string GetLobbyErrorMessage                = "Failed to get lobby data";
		private const string FailedToCreateMinigameViewErrorMessage        = "Failed to create minigame popup view.";
		private const string DownloadMandatoryResourcesErrorMessage        = "Failed to download mandatory resources";

		private readonly IPvpDataContext                      _context;
		private readonly ICreateControllerCommand              _createControllerCommand;
		private readonly IPvpViewsFactory						_viewsFactory;
		private readonly IShowPopupCommand                     _showPopupCommand;
		private readonly Func<PvpShowingBehaviorFactory> _showingBehaviorFactory;
		private readonly PvpEventAggregator              _eventAggregator;
		private readonly IShowErrorPopupCommand                _showErrorPopupCommand;
		private readonly IPvpCommunicationService                _communicationService;
		private readonly IPvpExecuteDuelCommand                 _executeDuelCommand;
		private readonly IErrorHandler                         _errorHandler;
		private readonly PvpParameters					_parameters;
		private readonly IPvpEventLogger                      _eventLogger;
		private readonly IOverlayFactory                       _overlayFactory;
		private readonly IPvpDownloadMandatoryResourcesCommand _downloadMandatoryResourcesCommand;
		private readonly IPvpResourcesLazyLoader                       _resourcesLazyLoader;
		private readonly IMusicCoordinator                     _musicCoordinator;
		private readonly IFeaturedTriggeringSystem             _featuredTriggeringSystem;

		/// <summary>
		/// Null means no lobby is open; OpenLobbyAsync returns early while this is set, and it is
		/// cleared once a duel reaches its starting state.
		/// </summary>
		private PvpLobbyController      _lobbyController;
		/// <summary>
		/// Set by CreateMinigamePopupViewAsync and then read by lobby creation, duel execution,
		/// close requests and music registration, so those steps must run after the view exists.
		/// </summary>
		private IPvpPopupView   _minigameView;
		/// <summary>
		/// Shown at the start of the flow and disposed after the lobby opens, or earlier when the
		/// event is expired; OnStop disposes it again in case the flow stopped first.
		/// </summary>
		private IDisposable             _loadingOverlay;

		#endregion

		#region Controller implementations`s

		protected override void OnInitialize() { }

		/// <summary>
		/// The id must be in the context before the flow starts, because RequestEventInfoAsync and
		/// TriggerEventClosedAsync both read _context.Id.
		/// </summary>
		protected override async void OnStart()
		{
			_context.Id = _parameters.Data.Id;
			// Subscribing before the flow runs lets lobby and duel messages raised during the flow
			// reach this controller.
			SubscribeOnMessages();

			// Steps run in order; the second lambda on the last step is passed as a condition, so
			// expired features are only triggered when the stored event reports IsExpired.
			await new Flow(StopToken, $"{nameof(PvpController)}.{nameof(OnStart)}")
				.WithVoid(() =>
				{
					_loadingOverlay = _overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay);
				})
				.WithVoid(() => { _eventLogger.LogEventOpened(); })
				.WithTask(RequestEventInfoAsync)
				.WithTask(DownloadMandatoryResourcesAsync)
				.WithTask(CreateMinigamePopupViewAsync)
				.WithTask(() => OpenLobbyAsync(PvpErrorHandlingType.CancelFlow))
				.WithVoid(() => _eventAggregator.StartLobbyFlowRequested.Raise())
				.WithVoid(() => _loadingOverlay.Dispose())
				.WithVoid(StartResourcesLazyLoading)
				.WithTask(ShowMinigamePopupAsync)
				.WithTask(TriggerEventClosedAsync)
				.WithTask(() => TriggerEventExpiredAsync(_context.Event.EventExpiredFeatures), () => _context.Event.IsExpired)
				.Run();

			// The closed event is logged only if the controller is still alive after the flow, but
			// Complete is called in both cases.
			if ( IsControllerAlive )
				_eventLogger.LogEventClosed();

			Complete(Unit.Nothing);
		}


		/// <summary>
		/// Unsubscribing stops aggregator messages from reaching a stopped controller; the overlay
		/// and view may never have been created if the flow stopped early, hence DisposeIfNotNull.
		/// </summary>
		protected override void OnStop()
		{
			UnsubscribeFromMessages();

			_loadingOverlay.DisposeIfNotNull();
			_minigameView.DisposeIfNotNull();
		}

		protected override void OnDispose() { }

		/// <summary>
		/// Returning true marks a PvpErrorEvent as handled here; other events go to the base
		/// handler.
		/// </summary>
		protected override bool HandleEvent(IEvent e)
		{
			if ( e is PvpErrorEvent pvpErrorEvent )
			{
				HandleError(pvpErrorEvent);
				return true;
			}

			return base.HandleEvent(e);
		}

		/// <summary>
		/// The error is reported with a popup, and the default DoNothing handling keeps the
		/// controller running.
		/// </summary>
		private async void HandleError(PvpErrorEvent e)
		{
			await HandleErrorAsync(e.Error, true);
		}

		private void SubscribeOnMessages()
		{
			_eventAggregator.StartDuelRequested  .Subscribe(OnStartDuelRequested);
			_eventAggregator.CloseMinigameRequested.Subscribe(OnCloseMinigameRequested);
			_eventAggregator.OpenLobbyRequested  .Subscribe(OnOpenLobbyRequestedAsync);
		}

		private void UnsubscribeFromMessages()
		{
			_eventAggregator.StartDuelRequested  .Unsubscribe(OnStartDuelRequested);
			_eventAggregator.CloseMinigameRequested.Unsubscribe(OnCloseMinigameRequested);
			_eventAggregator.OpenLobbyRequested  .Unsubscribe(OnOpenLobbyRequestedAsync);
		}

		#endregion

		#region Open

		private async Task ShowMinigamePopupAsync()
		{
			// The music registration lives only as long as the popup is being shown and is
			// released when ShowPopupAsync returns.
			using (_musicCoordinator.RegisterPlayback(_minigameView.SoundPlayer.BackgroundMusicPlayback))
			{
				await _showPopupCommand.ShowPopupAsync(_minigameView, ViewContext, StopToken, _showingBehaviorFactory().SetupDefaultSettings(true, false).Create());
			}
		}

		private async Task CreateMinigamePopupViewAsync()
		{
			var creatingResult = await _viewsFactory.CreatePopupViewAsync(_context.Event.ThemeName, StopToken);
			// If creation was cancelled or the controller stopped meanwhile, any view that was
			// produced is disposed, and the CancelFlow handling throws so the later flow steps do
			// not run.
			if ( creatingResult.IsCancelled || IsControllerDead )
			{
				creatingResult.DisposeIfCompleted<IPvpPopupView>();
				var error = new ReportableError(ErrorCode.UnexpectedError, FailedToCreateMinigameViewErrorMessage);
				await HandleErrorAsync(error, true, PvpErrorHandlingType.CancelFlow);

				return;
			}

			_minigameView = creatingResult.Result;
		}

		/// <summary>
		/// The error path passes report as false, so it shows a plain error popup built from the
		/// error code rather than going through the error handler.
		/// </summary>
		private async Task RequestEventInfoAsync()
		{
			var operationResult = await _communicationService.GetEventInfoAsync(_context.Id, StopToken);
			if ( operationResult.IsCancelled || IsControllerDead )
			{
				var error = new ReportableError(ErrorCode.PvpCommunicationHandleError, GetLobbyErrorMessage);
				await HandleErrorAsync(error, false, PvpErrorHandlingType.CancelFlow);

				return;
			}

			var eventData = operationResult.Result;
			switch ( eventData.Status )
			{
				// NotAvailable cancels silently and leaves _context.Event unset.
				case PvpEventStatus.NotAvailable:
					Cancel();
					break;

				case PvpEventStatus.Expired:
					// For an expired event the spinner is removed before the expired features are
					// triggered, and then the controller is cancelled.
					_loadingOverlay.DisposeIfNotNull();
					await TriggerEventExpiredAsync(eventData.EventExpiredFeatures);
					Cancel();
					break;

				default:
					// Later steps read ThemeName, IsExpired and EventExpiredFeatures from this
					// stored event.
					_context.Event = eventData;
					break;
			}
		}

		private Task TriggerEventExpiredAsync(IEnumerable<FeatureModel> features)
		{
			// The features are triggered inside a child view context.
			return ViewContext.ExecuteInChildAsync(vc => _featuredTriggeringSystem.TriggerAsync(features, this, vc));
		}

		private async Task TriggerEventClosedAsync()
		{
			var operationResult = await _communicationService.CloseAsync(_context.Id, StopToken);
			// A failed or cancelled close call, or a stopped controller, skips the close features
			// without any error popup.
			if ( operationResult.IsCompleted && IsControllerAlive )
			{
				var pvpCloseModel = operationResult.Result;
				// Unlike the expired path, this passes a null view context to the triggering
				// system.
				await _featuredTriggeringSystem.TriggerAsync(pvpCloseModel.Features, this, null);
			}
		}

		private async Task DownloadMandatoryResourcesAsync()
		{
			var downloadResult = await _downloadMandatoryResourcesCommand.ExecuteAsync(StopToken);
			// A cancelled download, or a controller stopped during the download, is reported and
			// aborts the flow.
			if ( downloadResult.IsCancelled || IsControllerDead )
			{
				var reportableError = new ReportableError(ErrorCode.DownloadResourceFailure, DownloadMandatoryResourcesErrorMessage);
				await HandleErrorAsync(reportableError, true, PvpErrorHandlingType.CancelFlow);
			}
		}

		/// <summary>
		/// The error handling type depends on the caller: CancelFlow during startup, and
		/// CancelController when the lobby is reopened after a duel or on request.
		/// </summary>
		private async Task OpenLobbyAsync(PvpErrorHandlingType errorHandlingType)
		{
			if ( _lobbyController != null )
				return;

			// The lobby gets its own child view context and the popup's Lobby view, so
			// _minigameView must already be set.
			var operation = await _createControllerCommand.CreateControllerAsync<PvpLobbyController>(null, ViewContext.CreateChild(), _minigameView.Lobby, cancellationToken: StopToken);
			if ( operation.IsCancelled || IsControllerDead )
			{
				operation.DisposeIfCompleted();
				await HandleErrorAsync(new ReportableError(ErrorCode.UnexpectedError, FailedToCreateLobbyViewErrorMessage), true, errorHandlingType);
				return;
			}

			_lobbyController = operation.Result;

			// The lobby is added as a child controller before it loads.
			AddController(_lobbyController);

			await _lobbyController.LoadAsync();
		}

		/// <summary>
		/// When report is true, the error goes through the error handler's popup; otherwise a popup
		/// is shown for the error code alone. The controller is checked again after the popup,
		/// because it may have stopped while the popup was open. For example, a failed download
		/// arrives with report true and CancelFlow, so the handler popup is shown and then
		/// FlowCanceledException leaves the current flow step.
		/// </summary>
		private async Task HandleErrorAsync(ReportableError error, bool report = false, PvpErrorHandlingType handlingType = PvpErrorHandlingType.DoNothing)
		{
			if ( IsControllerDead )
				return;

			if ( report )
			{
				await ViewContext.ExecuteInChildAsync(vc => _errorHandler.HandleWithErrorPopupAsync(error, vc, StopToken));
			}
			else
			{
				await ViewContext.ExecuteInChildAsync(vc => _showErrorPopupCommand.ExecuteAsync(error.ErrorCode, vc, StopToken));
			}

			if ( IsControllerDead )
				return;

			switch ( handlingType )
			{
				case PvpErrorHandlingType.DoNothing:
					break;

				case PvpErrorHandlingType.CancelFlow:
					// The exception propagates out of the calling flow step.
					throw new FlowCanceledException(error.Message);

				case PvpErrorHandlingType.CancelController:
					Cancel();
					break;

				default:
					throw new ArgumentOutOfRangeException(nameof(handlingType), handlingType, null);
			}
		}

		#endregion

		#region Duels

		private async Task StartDuelAsync()
		{
			// The wait for the starting state begins before the duel executes, so a signal raised
			// during ExecuteAsync is not missed.
			var duelStartingStateCompletedTask = _eventAggregator.DuelStartingStateCompleted.WaitSafeAsync(StopToken);
			var executeDuelOperationTask = _executeDuelCommand.ExecuteAsync(this, _minigameView);

			await HandleDuelStartingStateCompletedAsync(duelStartingStateCompletedTask, executeDuelOperationTask);
			await HandleDuelResultAsync(executeDuelOperationTask);
		}

		private async Task HandleDuelStartingStateCompletedAsync(Task duelStartingStateCompletedTask, Task executeDuelOperationTask)
		{
			// If the starting state completes first, the old lobby is removed and cleared, so
			// OpenLobbyAsync builds a fresh one afterwards. If the duel finishes first, the lobby
			// is kept and the later OpenLobbyAsync call returns early.
			await Task.WhenAny(duelStartingStateCompletedTask, executeDuelOperationTask);

			if ( IsControllerDead )
				return;

			if ( duelStartingStateCompletedTask.IsCompleted )
			{
				this.RemoveIfNotNull(_lobbyController, true);
				_lobbyController = null;
			}
		}

		private async Task HandleDuelResultAsync(Task<IOperationResult<PvpDuelResult>> executeDuelOperationTask)
		{
			var executeDuelOperation = await executeDuelOperationTask;
			// A cancelled duel, or a controller stopped during the duel, cancels the whole
			// controller.
			if ( executeDuelOperation.IsCancelled || IsControllerDead )
			{
				Cancel();
				return;
			}

			// The lobby is reopened before any duel failure is reported, and the failure is
			// reported without changing the controller state.
			await OpenLobbyAsync(PvpErrorHandlingType.CancelController);
			if ( !executeDuelOperation.Result.Success )
				await HandleErrorAsync(executeDuelOperation.Result.Error, true);
		}

		private void OnCloseMinigameRequested()
		{
			_minigameView.DoClose(Unit.Nothing);
		}

		private async void OnStartDuelRequested()
		{
			await StartDuelAsync();
		}

		private Task OnOpenLobbyRequestedAsync()
		{
			// Skips the call when a lobby already exists; this is the same guard OpenLobbyAsync
			// applies itself.
			return _lobbyController == null ? OpenLobbyAsync(PvpErrorHandlingType.CancelController) : Task.CompletedTask;
		}

		#endregion

		#region Resource Lazy Loader

		private void StartResourcesLazyLoading()
		{
			// The task is not awaited; loading runs in the background and is bounded only by
			// StopToken.
			_resourcesLazyLoader.LoadAsync(StopToken);
		}

		#endregion

		/// <summary>
		/// Selects what HandleErrorAsync does after the error popup: continue, throw to abort the
		/// flow, or cancel this controller.
		/// </summary>
		private enum PvpErrorHandlingType
		{
			DoNothing,
			CancelFlow,
			CancelController
		}
	}
}
