/*
 * Drives the player tournament features inside a bingo room across each round's lifecycle. After
 * its asset bundles load, it subscribes to room events on start. On room activation or
 * round-summary start it shows a pre-round feature badge and a BFF widget, and it removes them
 * when the user's round starts. During a round it adds per-card controllers, listens for contest
 * score updates that turn into rewards and info-model updates, and registers an end-round task
 * that shows a popup for each participant reward won. Stopping unsubscribes everything and tears
 * down both pre-round views.
 */
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.ObservableRepository;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper;
using BB.Bingo.RoomModules.PlayerTournament.BffWidget;
using BB.Bingo.RoomModules.PlayerTournament.Common;
using BB.Bingo.RoomModules.PlayerTournament.Common.Models;
using BB.Bingo.RoomModules.PlayerTournament.Common.Services;
using BB.Bingo.RoomModules.PlayerTournament.FeatureBadge;
using BB.Bingo.RoomModules.PlayerTournament.Round;
using BB.Commands;
using BB.Controllers;
using BB.Features.PlayerTournament.Analytics;
using BB.Features.Models.Rewards;
using BB.Features.PlayerTournament.Commands;
using BB.Features.PlayerTournament.Common;
using BB.Features.PlayerTournament.Icon;
using BB.Features.PlayerTournament.Settings;
using BB.Features.PlayerTournament.Views;
using BB.Features.Rewards;
using BB.Utils;
using Core;
using Ioc;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PlayerTournament
{
	internal class PlayerTournamentModuleController : ModuleControllerBase
	{
		private readonly IBingoSession _bingoSession;
		private readonly BingoEventAggregator _eventAggregator;
		private readonly IPlayerTournamentInfoProvider _playerTournamentInfoProvider;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IBingoRoomLayoutView _roomLayoutView;
		private readonly IBingoDataObservableRepository _bingoDataObservableRepository;
		private readonly IBingoRoomFlowBuilder _roomFlowBuilder;
		private readonly IOpenBecameParticipantTournamentCommand _openBecameParticipantTournamentCommand;
		private readonly IOpenTournamentCommand _openPlayerTournamentCommand;
		private readonly ILoader _moduleAssetsLoader;
		private readonly IPlayerTournamentSettings _playerTournamentSettings;
		private readonly IContestCommunicationService _contestCommunicationService;
		private readonly IPlayerTournamentConverter _playerTournamentConverter;
		private readonly IRewardsRepository _rewardsRepository;
		private readonly IPreGameRackEventWidgetWrapPresenter _preGameRackEventWidgetWrapPresenter;

		/// <summary>
		/// Pre-round views and card controllers are null while not shown; the deactivate methods
		/// and OnRoundCompleted reset them to null so repeated activation starts clean.
		/// </summary>
		private PlayerTournamentPreRoundBffWidgetController _bffWidgetController;
		private PlayerTournamentPreRoundFeatureBadgeController _preRoundFeatureBadgeController;
		private List<PlayerTournamentCardController> _cardsControllers;

		public PlayerTournamentModuleController(IBingoSession bingoSession,
			BingoEventAggregator eventAggregator,
			IPlayerTournamentInfoProvider playerTournamentInfoProvider,
			ICreateControllerCommand createControllerCommand,
			IBingoRoomLayoutView roomLayoutView, 
			IOpenBecameParticipantTournamentCommand openBecameParticipantTournamentCommand,
			IOpenTournamentCommand openPlayerTournamentCommand,
			IBingoDataObservableRepository bingoDataObservableRepository,
			IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
			IPlayerTournamentPathResolver playerTournamentPathResolver, 
			IBingoRoomFlowBuilder roomFlowBuilder,
			IPlayerTournamentSettings playerTournamentSettings,
			IContestCommunicationService contestCommunicationService, 
			IPlayerTournamentConverter playerTournamentConverter,
			IRewardsRepository rewardsRepository,
			IPreGameRackEventWidgetWrapPresenter preGameRackEventWidgetWrapPresenter)
		{
			_bingoSession = bingoSession;
			_eventAggregator = eventAggregator;
			_playerTournamentInfoProvider = playerTournamentInfoProvider;
			_createControllerCommand = createControllerCommand;
			_roomLayoutView = roomLayoutView;
			_bingoDataObservableRepository = bingoDataObservableRepository;
			_roomFlowBuilder = roomFlowBuilder;
			_openBecameParticipantTournamentCommand = openBecameParticipantTournamentCommand;
			_openPlayerTournamentCommand = openPlayerTournamentCommand;
			_playerTournamentSettings = playerTournamentSettings;
			_contestCommunicationService = contestCommunicationService;
			_playerTournamentConverter = playerTournamentConverter;
			_rewardsRepository = rewardsRepository;
			_preGameRackEventWidgetWrapPresenter = preGameRackEventWidgetWrapPresenter;

			// The loader is scoped to this tournament's module id and bundle paths; OnLoadAsync
			// uses it to fetch the module assets before the controller starts.
			_moduleAssetsLoader = moduleAssetsLoaderBuilder
				.ForModule(playerTournamentInfoProvider.Id)
				.WithBundlesContainer(playerTournamentPathResolver)
				.Build();
		}

		protected override void OnInitialize()
		{
		}

		protected override async Task OnLoadAsync(CancellationToken token)
		{
			await base.OnLoadAsync(token);

			// Cancellation between the base load and the asset load skips fetching bundles that
			// would no longer be used.
			if (token.IsCancellationRequested)
				return;

			await _moduleAssetsLoader.LoadAsync(token);
		}

		protected override void OnStart()
		{
			_eventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
			_eventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
			_eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundCompleted);
			// Both OnRoundCompleted and OnRoundSummaryStarted run on round-summary start: one
			// clears the card controllers, the other rebuilds the pre-round views for the next
			// round.
			_eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
			_eventAggregator.Room.EndRoundOverlapsStarted.Subscribe(OnEndRoundOverlapsStarted);
		}

		protected override void OnStop()
		{
			_eventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
			_eventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
			_eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundCompleted);
			_eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
			_eventAggregator.Room.EndRoundOverlapsStarted.Unsubscribe(OnEndRoundOverlapsStarted);

			// Score updates are subscribed per round in OnUserRoundStarting, so stopping mid-round
			// must drop that subscription here too.
			_contestCommunicationService.ScoreUpdateMessageReceived.Unsubscribe(ProcessContestScoreUpdate);

			DeactivateBffWidget();
			DeactivatePreRoundFeatureBadge();
		}

		protected override void OnDispose()
		{
		}

		protected override bool HandleEvent(IEvent e)
		{
			// Room activation shows the pre-round views once and reports the event as handled; all
			// other events fall through to the base handler.
			if (e is RoomBasisWasActivated)
			{
				ActivatePreRoundFeatureBadge();
				ActivateBffWidget();

				return true;
			}

			return base.HandleEvent(e);
		}

		private void OnRoundSummaryStarted()
		{
			ActivatePreRoundFeatureBadge();
			ActivateBffWidget();
		}

		/// <summary>
		/// Badge appears only for an active tournament with limited inflow and at least one entry
		/// in PointsByMode, placed over the first card-selection rack slot (index 0).
		/// </summary>
		private void ActivatePreRoundFeatureBadge()
		{
			var info = _playerTournamentInfoProvider.InfoModel;

			if (!GetIsTournamentActive()
				|| info.InflowType != TournamentInflowType.Limited
				|| info.PointsByMode.IsNullOrEmpty())
			{
				return;
			}

			_preRoundFeatureBadgeController = _createControllerCommand.CreateAndAddController<PlayerTournamentPreRoundFeatureBadgeController>(
				this,
				viewContext: ViewContext,
				parent: _roomLayoutView.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder(0));
		}

		/// <summary>
		/// Declared async void because it is called from event handlers; the presenter is
		/// initialized with StopToken each time before the widget is created inside its
		/// placeholder.
		/// </summary>
		private async void ActivateBffWidget()
		{
			var info = _playerTournamentInfoProvider.InfoModel;

			if (!GetIsTournamentActive() || !info.AddBffBadge)
				return;

			await _preGameRackEventWidgetWrapPresenter.InitializeAsync(StopToken);

			// While awaiting initialization the controller may have been stopped or killed, so
			// both the presenter state and controller liveness are checked before adding a child.
			if (!_preGameRackEventWidgetWrapPresenter.IsInitialized || IsControllerDead)
				return;

			_bffWidgetController = _createControllerCommand.CreateAndAddController<PlayerTournamentPreRoundBffWidgetController>(this,
				viewContext: ViewContext,
				parent: _preGameRackEventWidgetWrapPresenter.Placeholder);
		}

		private void DeactivateBffWidget()
		{
			this.RemoveIfNotNull(_bffWidgetController);
			_bffWidgetController = null;

			// The presenter is disposed even when no widget was created, pairing with the
			// InitializeAsync done on every activation.
			_preGameRackEventWidgetWrapPresenter.Dispose();
		}

		private void DeactivatePreRoundFeatureBadge()
		{
			this.RemoveIfNotNull(_preRoundFeatureBadgeController);
			_preRoundFeatureBadgeController = null;
		}

		/// <summary>
		/// As the user's round begins, pre-round views go away, the participant check is queued
		/// into the end-round flow at its priority slot, and live score updates start flowing.
		/// </summary>
		private void OnUserRoundStarting()
		{
			DeactivatePreRoundFeatureBadge();
			DeactivateBffWidget();

			_roomFlowBuilder.EndRoundFlowBuilder.WithTask(
				(c,t) => CheckTournamentParticipantAsync(),
				EndRoundFlowStepPriority.CheckTournamentParticipant);

			_contestCommunicationService.ScoreUpdateMessageReceived.Subscribe(ProcessContestScoreUpdate);
		}

		protected void OnBingoCardsLoaded(IReadOnlyCollection<IBingoCard> cards)
		{
			var info = _playerTournamentInfoProvider.InfoModel;
			// Card controllers exist only for limited-inflow tournaments with the inflow animation
			// enabled; otherwise the list stays null.
			if (info.InflowType != TournamentInflowType.Limited || !info.ShowInflowAnimation)
				return;
			
			// A fresh list replaces any previous one, holding one controller per loaded card so
			// OnRoundCompleted can remove them all.
			_cardsControllers = new List<PlayerTournamentCardController>();
			foreach (var card in cards)
			{
				var cardParams = new PlayerTournamentCardController.Parameters(card);
				var controller = _createControllerCommand.CreateAndAddController<PlayerTournamentCardController, PlayerTournamentCardController.Parameters>(this, cardParams);
				_cardsControllers.Add(controller);
			}
		}

		protected void OnRoundCompleted()
		{
			// The null-conditional call covers rounds where no card controllers were created.
			_cardsControllers?.ForEach(c => RemoveController(c, true));
			_cardsControllers = null;
		}

		/// <summary>
		/// Runs as an end-round flow task: it reads the round summary context and shows one
		/// became-participant popup per matching won reward, awaiting each in turn so popups never
		/// overlap.
		/// </summary>
		private async Task CheckTournamentParticipantAsync()
		{
			if (!_bingoDataObservableRepository.TryGetValue(nameof(RoundSummaryContext), out RoundSummaryContext context))
			{
				// The flow cannot continue without a summary context, so it fails loudly with the
				// current round id instead of silently skipping the popups.
				throw new InvalidOperationException("Can't check tournament participant without active context. Round Id: " + _bingoSession.Round.Id);
			}
			
			var wonTournamentRewards = context.WonRewards.Where(r => r.IsBecameParticipantTournament()).ToList();
			foreach (var reward in wonTournamentRewards)
			{
				var openPopupResult = await _openBecameParticipantTournamentCommand.ExecuteAsync(reward.Options.PlayerTournament, ViewContext, StopToken);
				if (openPopupResult.IsCompleted && openPopupResult.Result == BecameParticipantPopupResult.GoToTournament)
				{
					// With contests enabled the tournament is addressed by the tournament's own
					// id; otherwise the reward's item id is used as the identifier.
					var tournamentId = _playerTournamentSettings.IsContestsEnabled
						? reward.Options.PlayerTournament.Id
						: reward.ItemId.ToString();
					await _openPlayerTournamentCommand.ExecuteAsync(this, tournamentId, _bingoSession.City.Id, OpenPlayerTournamentSource.Paytable, ViewContext);
				}
				// Checked after each reward so a stopped controller shows no further popups.
				if (StopToken.IsCancellationRequested)
					return;
			}
		}

		/// <summary>
		/// With contests disabled the tournament always counts as active; only the contest mode
		/// consults the info model's IsActive flag.
		/// </summary>
		private bool GetIsTournamentActive()
		{
			if (!_playerTournamentSettings.IsContestsEnabled )
				return true;

			return _playerTournamentInfoProvider.InfoModel.IsActive;
		}

		/// <summary>
		/// Ignores updates when contests are off, the provider is inactive, or the update belongs
		/// to another round, so stale messages cannot grant rewards.
		/// </summary>
		private void ProcessContestScoreUpdate(ContestScoreUpdateModel scoreUpdate)
		{
			if (!_playerTournamentSettings.IsContestsEnabled ||
			    !_playerTournamentInfoProvider.IsActive ||
			    scoreUpdate.RoundId != _bingoSession.Round.Id)
			{
				return;
			}

			// Participation is reached at the threshold itself: with Threshold 100, a Score of 100
			// or 120 qualifies and 99 does not.
			var isParticipant = scoreUpdate.Score >= _playerTournamentInfoProvider.InfoModel.Threshold;
			// The became-participant reward is added only on the transition from non-participant
			// to participant, judged against the info model before this update is applied;
			// UpdateInfoModel therefore has to come after this check.
			if (!_playerTournamentInfoProvider.InfoModel.IsParticipant && isParticipant)
			{
				_rewardsRepository.Add(_playerTournamentConverter.ToBecameParticipantTournamentReward(
					scoreUpdate.RunId, 
					_playerTournamentInfoProvider.InfoModel.ThemeId, 
					_playerTournamentInfoProvider.InfoModel.InflowType,
					_playerTournamentInfoProvider.InfoModel.StyleConfigs));
			}

			ProcessRoundRewards(scoreUpdate);

			var updateInfo = new PlayerTournamentInfoUpdateModel(
				scoreUpdate.Score, 
				scoreUpdate.Rank, 
				isParticipant);
			// Stores the new score, rank and participation flag so later updates compare against
			// them.
			_playerTournamentInfoProvider.UpdateInfoModel(updateInfo);
		}

		/// <summary>
		/// Unlimited inflow converts the contest's per-item values into modifier rewards and adds
		/// each one; any other inflow adds one bingo round reward built from the current and
		/// previous score.
		/// </summary>
		private void ProcessRoundRewards(ContestScoreUpdateModel scoreUpdate)
		{
			if (_playerTournamentInfoProvider.InfoModel.InflowType == TournamentInflowType.Unlimited)
			{
				var modifierRewards = _playerTournamentConverter.ToModifierRoundRewards(
					scoreUpdate.RunId, 
					_playerTournamentInfoProvider.InfoModel.ThemeId,
					_playerTournamentInfoProvider.InfoModel.StyleConfigs, 
					_playerTournamentInfoProvider.InfoModel.TournamentItems,
					scoreUpdate.TournamentItemValues);

				foreach (var modifierReward in modifierRewards)
				{
					_rewardsRepository.Add(modifierReward);
				}
			}
			else
			{
				_rewardsRepository.Add(_playerTournamentConverter.ToBingoRoundReward(
					scoreUpdate.RunId,
					_playerTournamentInfoProvider.InfoModel.ThemeId,
					scoreUpdate.Score,
					scoreUpdate.PrevScore,
					_playerTournamentInfoProvider.InfoModel.StyleConfigs));
			}
		}

		/// <summary>
		/// Once end-round overlaps begin, further score updates for the round are no longer
		/// applied; the next OnUserRoundStarting subscribes again.
		/// </summary>
		private void OnEndRoundOverlapsStarted()
		{
			_contestCommunicationService.ScoreUpdateMessageReceived.Unsubscribe(ProcessContestScoreUpdate);
		}
	}
}
