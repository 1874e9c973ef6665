/*
 * Drives the tournament module inside a room. On initialize it publishes a wait-for-confirmation
 * flag in the shared data repository and creates a child TournamentServiceController. While
 * started, it listens to three room events. A received reward stores that round's tournament model
 * and passes its metadata to the tournament service. The start of a round summary detaches the
 * service controller, raises the flag and awaits a summary controller built from the stored model.
 * Completion of the summary reattaches the service controller. Dispose removes the flag and
 * disposes the service controller.
 */
using System;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.ObservableRepository;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Round.Common.Models;
using BB.Bingo.RoomModules.DailyTournaments.RoundSummary;
using BB.Commands;
using BB.Controllers;
using BB.Features.DailyTournaments;
using BB.Features.DailyTournaments.Api;

namespace BB.Bingo.RoomModules.DailyTournaments
{
	internal class DailyTournamentsModuleController : ModuleControllerBase
	{
		private readonly ITournamentService _tournamentService;
		private readonly BingoEventAggregator _bingoEventAggregator;
		private readonly IBingoDataObservableRepository _bingoDataObservableRepository;
		private readonly ICreateControllerCommand _createControllerCommand;
		private ControllerBase _tournamentServiceController;

		/// <summary>
		/// Shared under the key "wait_confirm_round_result"; it is true only while the summary
		/// controller is being awaited.
		/// </summary>
		private readonly ObservableItem<bool> _waitToConfirmResult = new ObservableItem<bool>(false);

		/// <summary>
		/// Holds the tournament data from the last reward and is handed to the summary controller;
		/// it stays null until the first reward arrives.
		/// </summary>
		private TournamentsModel _roundModel;

		public DailyTournamentsModuleController(ITournamentService tournamentService, BingoEventAggregator bingoEventAggregator, IBingoDataObservableRepository bingoDataObservableRepository, ICreateControllerCommand createControllerCommand)
		{
			_tournamentService = tournamentService;
			_bingoEventAggregator = bingoEventAggregator;
			_bingoDataObservableRepository = bingoDataObservableRepository;
			_createControllerCommand = createControllerCommand;
		}

		protected override void OnInitialize()
		{
			_bingoDataObservableRepository.Add("wait_confirm_round_result", _waitToConfirmResult);

			// Created once and kept in a field, so the same instance can be detached and
			// reattached around each round summary.
			_tournamentServiceController = _createControllerCommand.CreateAndAddController<TournamentServiceController, TournamentServiceController.Parameters>(this, new TournamentServiceController.Parameters(false), null, ViewContext, Canvas);
		}

		protected override void OnStart()
		{
			// Subscriptions made here are mirrored one-for-one in OnStop, so no handler runs while
			// the controller is stopped.
			_bingoEventAggregator.Room.RoundSummary.Completed.Subscribe(OnRoundSummaryCompleted);
			_bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
			_bingoEventAggregator.Room.RewardReceived.Subscribe(OnRoundRewardReceived);
		}

		protected override void OnStop()
		{
			_bingoEventAggregator.Room.RoundSummary.Completed.Unsubscribe(OnRoundSummaryCompleted);
			_bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
			_bingoEventAggregator.Room.RewardReceived.Unsubscribe(OnRoundRewardReceived);
		}

		protected override void OnDispose()
		{
			_bingoDataObservableRepository.Remove("wait_confirm_round_result");

			_tournamentServiceController?.Dispose();
		}

		private void OnRoundRewardReceived(BBRewardSummaryDataModel model)
		{
			_roundModel = model.Tournaments;
			// Replaced on every reward, so the summary always shows data from the most recent
			// reward received before it starts.
			_tournamentService.SetResponse(_roundModel.Metadata);
		}

		/// <summary>
		/// The handler is async void, so the event returns at the await, and the flag is cleared
		/// only once the summary controller has completed.
		/// </summary>
		private async void OnRoundSummaryStarted()
		{
			// The controller is detached rather than disposed, so OnRoundSummaryCompleted can add
			// this same instance back.
			RemoveController(_tournamentServiceController, false);

			_waitToConfirmResult.Value = true;

			var parameters = new DailyTournamentSummaryController.Parameters(_roundModel);
			await _createControllerCommand.CreateAndAddControllerAsync<DailyTournamentSummaryController, DailyTournamentSummaryController.Parameters, Monosyne.Unit>(this, parameters, null);

			_waitToConfirmResult.Value = false;
		}

		private void OnRoundSummaryCompleted()
		{
			AddController(_tournamentServiceController);
		}
	}
}
