/*
 * Runs one pick-a-crab popup game. It starts from a prepared game model, builds the themed popup
 * and shows it after the castle-opening animation. After that it reacts to crab picks and new-game
 * clicks by calling the communication service and replacing Data with the game state the server
 * returns. Every server call goes through ProcessApiCallAsync, which turns a failed status into a
 * close request, a feature popup or an out-of-balance tooltip. A pick reveals rewards, runs the
 * reward handlers and may end the game, which either returns to the lobby with an Output saying
 * why or offers a new game. Between picks, a random teaser loop animates closed crabs until a pick
 * cancels it through the shared token generator.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Feed;
using BB.Features.Infra.Coordinators;
using BB.Features.Models.Rewards;
using BB.Features.PickCrab.Common;
using BB.Features.PickCrab.Common.Models;
using BB.Features.PickCrab.Common.Models.Game;
using BB.Features.PickCrab.Common.Models.Lobby;
using BB.Features.PickCrab.Game.Animations;
using BB.Features.PickCrab.Game.Communication;
using BB.Features.PickCrab.Game.Resources;
using BB.Features.PickCrab.Game.Resources.Components;
using BB.Features.PickCrab.Game.Resources.Popups;
using BB.Features.PickCrab.Game.Resources.Views;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Utils;
using BB.Features.Shared.Common;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Commands;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.Features.Utils.Showing;
using BB.UI.ShowingBehavior;
using BB.Utils;
using JetBrains.Annotations;
using Monosyne;
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;
using Core;
using Core.Utils;

namespace BB.Features.PickCrab.Game
{
	/// <summary>
	/// Popup controller whose Data is the current PickCrabGameModel. ResultData is set to an Output
	/// before each close, so the caller learns whether the round was completed, points ran out or
	/// the user left.
	/// </summary>
	internal class PickCrabGameController : SaveUpPopupViewControllerBase<PickCrabGameModel, IPickCrabGamePopupView,
		PickCrabGameController.Output>
	{
		/// <summary>
		/// Describes how the game ended. The constructor is private, so an Output can only come
		/// from the three factories, and each exit path gets a consistent set of fields.
		/// </summary>
		[UsedImplicitly]
		public class Output
		{
			public readonly PickCrabLobbyModel Lobby;
			/// <summary>
			/// Flags from the pick result. The value is None for both the user-close path and the
			/// out-of-balance path.
			/// </summary>
			public readonly PickCrabCompletedPart CompletedParts;
			public readonly bool IsOutOfBalance;
			/// <summary>
			/// Set only by OutOfBalance. In every other case it stays null.
			/// </summary>
			public readonly FeatureModel[] FeaturesOutOfBalance;

			private Output(
				PickCrabLobbyModel lobby,
				PickCrabCompletedPart completedParts = PickCrabCompletedPart.None,
				bool isOutOfBalance = false,
				FeatureModel[] featuresOutOfBalance = null)
			{
				Lobby = lobby;
				CompletedParts = completedParts;
				IsOutOfBalance = isOutOfBalance;
				FeaturesOutOfBalance = featuresOutOfBalance;
			}

			public static Output RoundCompleted(PickCrabLobbyModel lobby, PickCrabCompletedPart completedParts) =>
				new Output(lobby, completedParts);

			public static Output OutOfBalance(
				[NotNull] PickCrabLobbyModel lobby,
				FeatureModel[] featuresOutOfBalance) =>
				new Output(lobby, PickCrabCompletedPart.None, true, featuresOutOfBalance);

			/// <summary>
			/// The user closed the game: nothing was completed and the player is not out of
			/// balance. Only the current lobby model is reported back.
			/// </summary>
			public static Output ClosedByUser(PickCrabLobbyModel lobby) =>
				new Output(lobby);
		}

		/// <summary>
		/// Inputs handed to the controller when it is created. They are read throughout its
		/// lifetime, and the fields are never reassigned.
		/// </summary>
		public class Parameters
		{
			public readonly int Id;
			public readonly PickCrabGameDataModel GameData;
			public readonly PickCrabGameModel GameModel;
			public readonly PickCrabLobbyModel LobbyModel;
			/// <summary>
			/// Awaited in ShowViewAsync before the popup is shown, so the castle animation always
			/// plays first.
			/// </summary>
			public readonly Func<Task> OpenCastleAnimationFactory;
			/// <summary>
			/// When true, the shown callback continues a game already in progress by revealing its
			/// opened crabs. When false, it plays the start-game shuffle instead.
			/// </summary>
			public readonly bool IsRestored;

			public Parameters(
				int id,
				PickCrabGameDataModel gameData,
				[NotNull] PickCrabGameModel gameModel,
				PickCrabLobbyModel lobbyModel,
				Func<Task> openCastleAnimationFactory,
				bool isRestored)
			{
				Id = id;
				GameData = gameData;
				GameModel = gameModel;
				LobbyModel = lobbyModel;
				OpenCastleAnimationFactory = openCastleAnimationFactory;
				IsRestored = isRestored;
			}
		}

		private readonly Parameters _parameters;
		private readonly IPickCrabGameCommunicationService _communicationService;
		private readonly IPickCrabGameViewFactory _viewFactory;
		private readonly IShowPopupCommand _showPopupCommand;
		private readonly Func<ShowingBehaviorFactory> _showingBehaviorFactoryResolver;
		private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
		private readonly IOverlayFactory _overlayFactory;
		private readonly IRewardsHandler _rewardsHandler;
		private readonly IPickCrabGameAnimator _animator;
		private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
		private readonly IFeedpostSharingCommand _feedpostSharingCommand;
		private readonly IPickCrabDataProvider _pickCrabDataProvider;
		private readonly IPickCrabDataUpdater _pickCrabDataUpdater;
		private readonly IDelayService _delayService;
		private readonly IMusicCoordinator _musicCoordinator;
		private readonly ICreateProgressPassControllerCommand _createProgressPassControllerCommand;
		private readonly IAggregateCache _aggregateCache;

		/// <summary>
		/// Starts as the lobby model from Parameters. FinishGameAsync updates it in place with the
		/// castles and rewards from the server. OnCloseClicked hands it back, and the new-game
		/// price is read from it.
		/// </summary>
		private PickCrabLobbyModel _lobbyModel;
		/// <summary>
		/// RunCrabTeaser gets a fresh token from this generator, passing StopToken. StopCrabTeaser
		/// cancels that token when a crab is picked, which ends the running teaser loop.
		/// </summary>
		private CancellationTokenGenerator _teaserTokenGenerator;
		/// <summary>
		/// Picks both the teaser delay and which closed crab to animate.
		/// </summary>
		private System.Random _random;
		/// <summary>
		/// Registered for the popup's background music in OnViewCreatedAsync and released in
		/// OnViewDisposing.
		/// </summary>
		private IMusicPlaybackRegistration _musicPlaybackRegistration;

		public PickCrabGameController(
			Parameters parameters,
			IPickCrabGameCommunicationService communicationService,
			IPickCrabGameViewFactory viewFactory,
			IShowPopupCommand showPopupCommand,
			Func<ShowingBehaviorFactory> showingBehaviorFactoryResolver,
			ISetupRewardsComponentCommand setupRewardsComponentCommand,
			IOverlayFactory overlayFactory,
			IRewardsHandler rewardsHandler,
			IPickCrabGameAnimator animator,
			IFeaturedTriggeringSystem featuredTriggeringSystem,
			IFeedpostSharingCommand feedpostSharingCommand,
			IPickCrabDataProvider pickCrabDataProvider,
			IPickCrabDataUpdater pickCrabDataUpdater,
			IDelayService delayService,
			IMusicCoordinator musicCoordinator,
			ICreateProgressPassControllerCommand createProgressPassControllerCommand,
			IAggregateCache aggregateCache)
		{
			_parameters = parameters;
			_communicationService = communicationService;
			_viewFactory = viewFactory;
			_showPopupCommand = showPopupCommand;
			_showingBehaviorFactoryResolver = showingBehaviorFactoryResolver;
			_setupRewardsComponentCommand = setupRewardsComponentCommand;
			_overlayFactory = overlayFactory;
			_rewardsHandler = rewardsHandler;
			_animator = animator;
			_featuredTriggeringSystem = featuredTriggeringSystem;
			_feedpostSharingCommand = feedpostSharingCommand;
			_pickCrabDataProvider = pickCrabDataProvider;
			_pickCrabDataUpdater = pickCrabDataUpdater;
			_delayService = delayService;
			_musicCoordinator = musicCoordinator;
			_createProgressPassControllerCommand = createProgressPassControllerCommand;
			_aggregateCache = aggregateCache;
		}

		/// <summary>
		/// Nothing is fetched here. The game model from Parameters is wrapped as a successful
		/// result and becomes Data.
		/// </summary>
		protected override Task<IOperationResult<PickCrabGameModel>> LoadDataAsync() =>
			Task.FromResult(new OperationResult<PickCrabGameModel>(_parameters.GameModel)).AsInterfaceAsync();

		protected override async Task<IOperationResult<IPickCrabGamePopupView>> CreateViewAsync()
		{
			var popupViewResult = await _viewFactory.CreateGamePopupViewAsync(_parameters.GameData.ThemeName,
				ViewContext, StopToken);

			// A cancelled view creation asks the whole game to close. The cancelled result is
			// still returned to the base class.
			if (popupViewResult.IsCancelled)
				RequestCloseGame();

			return popupViewResult;
		}

		/// <summary>
		/// Per-view state is created here instead of in the constructor. The three subscriptions
		/// made here are removed in OnViewDisposing.
		/// </summary>
		protected override Task OnViewCreatedAsync()
		{
			_lobbyModel = _parameters.LobbyModel;
			_teaserTokenGenerator = new CancellationTokenGenerator();
			_random = new System.Random();

			PopupView.CrabClicked += OnCrabPicked;
			PopupView.CloseClicked += OnCloseClicked;
			PopupView.NewGameButton.Clicked += OnNewGameClicked;

			// The new-game price is taken from the lobby castle whose number matches the current
			// game's castle.
			PopupView.NewGameButton.SetPrice(_lobbyModel.GetCastle(Data.CastleNumber).Price);
			_musicPlaybackRegistration = _musicCoordinator.RegisterPlayback(PopupView.BackgroundMusicPlayback);

			// Flow runs these steps one after another under StopToken: first the progress
			// components, then the crab views.
			return new Flow(StopToken)
				.WithTask(InitializeComponentsAsync)
				.WithTask(InitializeNewGameViewAsync)
				.Run();
		}

		protected override async Task ShowViewAsync()
		{
			await _parameters.OpenCastleAnimationFactory();

			// The castle animation may outlive the controller, so the popup is shown only if the
			// controller is still alive.
			if (IsControllerDead)
				return;

			var behavior = _showingBehaviorFactoryResolver()
				.WithShownCallback(ViewShownAsync)
				.Setup(SaveUpShowingBehaviorUtils.SetupFullscreenPopupShowingBehavior)
				.Create();

			await _showPopupCommand.ShowPopupAsync(PopupView, ViewContext, StopToken, behavior);
		}

		private async Task ViewShownAsync()
		{
			// An invisible overlay blocks input while the intro plays. The teaser is async void
			// and is not awaited, so the overlay is released as soon as the teaser has been
			// started.
			using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
			{
				await (_parameters.IsRestored
					? ContinueRestoredGameAsync()
					: ShowStartGameAnimationAsync());

				if (IsControllerDead)
					return;

				RunCrabTeaser();
			}
		}

		protected override Task OnViewClosedAsync() => Task.CompletedTask;

		/// <summary>
		/// Mirrors OnViewCreatedAsync. It releases the teaser token generator, the event
		/// subscriptions and the music registration.
		/// </summary>
		protected override void OnViewDisposing()
		{
			_teaserTokenGenerator.Dispose();

			PopupView.CrabClicked -= OnCrabPicked;
			PopupView.CloseClicked -= OnCloseClicked;
			PopupView.NewGameButton.Clicked -= OnNewGameClicked;

			_musicPlaybackRegistration.Dispose();
		}

		private async void OnNewGameClicked()
		{
			// New games can be started only from a finished game. Clicks made while a game is in
			// play are ignored.
			if (Data.Status != PickCrabGameStatus.GameFinished)
				return;

			// The child context and the overlay last for the server call and the whole new-game
			// start sequence, including the shuffle animation.
			using (var childViewContext = ViewContext.CreateChild())
			using (_overlayFactory.Show(childViewContext, OverlaySettings.InvisibleOverlay))
			{
				var operationResult = await ProcessApiCallAsync(
					_communicationService.StartGameAsync(
						_parameters.Id,
						Data.CastleNumber,
						childViewContext,
						StopToken),
					PopupView.NewGameButton.ShowOutOfBalanceTooltip);

				if (operationResult.IsCancelled || IsControllerDead)
					return;

				await StartNewGameAsync(operationResult.Result, childViewContext);
			}
		}

		private void OnCloseClicked()
		{
			// ResultData is assigned before the popup closes, so the lobby receives it.
			ResultData = Output.ClosedByUser(_lobbyModel);
			ReturnToLobby();
		}

		private async void OnCrabPicked(int crabNumber)
		{
			// Picks are accepted only while the game is in progress. This drops taps made during
			// the finish or extra-pick transitions.
			if (Data.Status != PickCrabGameStatus.GameInProgress)
				return;

			// The teaser is cancelled before the server call, so it stops animating crabs while
			// the pick is being processed.
			StopCrabTeaser();

			using (var childViewContext = ViewContext.CreateChild())
			using (_overlayFactory.Show(childViewContext, OverlaySettings.InvisibleOverlay))
			{
				var operationResult = await ProcessApiCallAsync(
					_communicationService.PickCrabAsync(
						_parameters.Id,
						crabNumber,
						childViewContext,
						StopToken));

				if (operationResult.IsCancelled || IsControllerDead)
					return;

				await ProcessPickResultAsync(crabNumber, operationResult.Result, childViewContext);
			}
		}

		/// <summary>
		/// Data is replaced first, so the crab setup and animations read the new game's crabs. The
		/// spent rewards are then processed without visualization, the crab views are rebound, the
		/// shuffle plays and the teaser restarts.
		/// </summary>
		private Task StartNewGameAsync(PickCrabStartGameModel startGame, IViewContext childViewContext)
		{
			Data = startGame.Game;

			return new Flow(StopToken)
				.WithTask(() => _rewardsHandler.HandleAsync(this, startGame.SpendRewardIds,
					RewardsHandlerSettings.SaveUpNoVisualizationRewardsHandlerSettings, childViewContext))
				.WithTask(InitializeNewGameViewAsync)
				.WithTask(ShowStartGameAnimationAsync)
				.WithVoid(RunCrabTeaser)
				.Run();
		}

		private Task InitializeComponentsAsync()
		{
			// Both the progress component and the round rewards component read the same
			// ProgressPass aggregate from the cache.
			PopupView.ProgressComponent.Setup(_aggregateCache.Get<ProgressPass>());

			return _setupRewardsComponentCommand.ExecuteAsync(
				PopupView.ProgressComponent.RoundRewardsComponent,
				_aggregateCache.Get<ProgressPass>().CurrentRoundRewards,
				StopToken);
		}

		private Task InitializeNewGameViewAsync()
		{
			// Zip pairs crab components and crab models by position. If the counts differ, the
			// extra items on the longer side are skipped. All crab setups run concurrently.
			return Task.WhenAll(PopupView.CrabComponents.Zip(Data.Crabs, SetupCrabAsync));
		}

		private Task ShowStartGameAnimationAsync()
		{
			// The full shuffle plays only until the data provider's flag is set. The flag is
			// written before the animation starts, so an interrupted animation still counts as
			// shown.
			if (!_pickCrabDataProvider.IsFullShuffleAnimationShown)
			{
				_pickCrabDataUpdater.IsFullShuffleAnimationShown = true;
				return PopupView.ShowStartGameAnimationAsync(true, StopToken);
			}

			return PopupView.ShowStartGameAnimationAsync(false, StopToken);
		}

		/// <summary>
		/// A restored game first reveals the rewards of its already-opened crabs. The pick
		/// pointer's argument is true only when at least one crab is already open.
		/// </summary>
		private Task ContinueRestoredGameAsync() =>
			new Flow(StopToken)
				.WithTask(() => PopupView.RevealRewardsAsync(crab => crab.IsOpened, StopToken))
				.WithVoid(() => PopupView.ShowPickPointer(Data.Crabs.Any(c => c.IsOpened)))
				.Run();

		private Task ProcessPickResultAsync(
			int crabNumber,
			PickCrabPickResultModel pickResult,
			IViewContext viewContext)
		{
			// The server's game state replaces Data before any animation runs.
			// HandlePickRewardsAsync then finds the picked crab's model in the updated Crabs.
			Data = pickResult.Game;

			return new Flow(StopToken)
				.WithVoid(() => PopupView.HidePickPointer())
				.WithTask(() => HandlePickRewardsAsync(crabNumber, pickResult, viewContext))
				.WithVoid(ShowExtraPickIsAvailable, pickResult.Game.Status == PickCrabGameStatus.PickAvailable)
				.WithTask(() => FinishGameAsync(pickResult, viewContext), pickResult.Game.Status == PickCrabGameStatus.GameFinished)
				.Run();
		}

		private Task HandlePickRewardsAsync(int crabNumber, PickCrabPickResultModel pickResult, IViewContext viewContext)
		{
			// The component and the model are matched by CrabNumber, not by position. If either is
			// missing, the pick produces no visuals and no reward handling.
			var crabComponent = PopupView.CrabComponents.FirstOrDefault(x => x.CrabNumber == crabNumber);
			var crabModel = Data.Crabs.FirstOrDefault(x => x.CrabNumber == crabNumber);

			if (crabComponent == null || crabModel == null)
				return Task.CompletedTask;

			var (maxJackpotPrize, factJackpotPrize, hasFactJackpot) = GetJackpotPrizes(crabModel);

			// Steps run in order: bind, reveal, progress bar when there are progress rewards,
			// fly-out animation for non-jackpot crabs, jackpot slot when credits were found,
			// jackpot popup, balloons popup, and last the reward ids. The reward handler runs only
			// after every popup has closed.
			return new Flow(StopToken)
				.WithTask(() => SetupCrabAsync(crabComponent, crabModel))
				.WithTask(() => PopupView.RevealRewardAsync(crabComponent, StopToken))
				.WithTask(() => PopupView.ProgressComponent.ShowProgressAsync(StopToken), pickResult.Rewards.HasProgressRewards)
				.WithTask(() => _animator.ShowFlyRewardsAnimationAsync(_parameters.GameData.ThemeName, PopupView, crabComponent, crabModel, StopToken),
					crabModel.IsJackpot == false)
				.WithTask(() => PopupView.ShowJackpotSlotAsync(maxJackpotPrize, factJackpotPrize, StopToken), hasFactJackpot)
				.WithTask(() => ShowPopupAsync(_ => _viewFactory.CreateJackpotPopupViewAsync(_parameters.GameData.ThemeName,
						pickResult.Rewards.PickRewardViews, StopToken), viewContext), crabModel.IsJackpot)
				.WithTask(() => ShowBalloonsActivatedPopupViewAsync(pickResult, viewContext), pickResult.Rewards.HasBalloonsRewards)
				.WithTask(() => _rewardsHandler.HandleAsync(
					this,
					pickResult.Rewards.PickRewardIds,
					RewardsHandlerSettings.SaveUpNoVisualizationRewardsHandlerSettings,
					viewContext))
				.Run();

		}

		private Task SetupCrabAsync(
			IPickCrabItemComponent crabComponent,
			PickCrabItemModel crabModel)
		{
			// The model is assigned before the rewards are set up, because RunCrabTeaser reads
			// Model.IsOpened to find closed crabs.
			crabComponent.Model = crabModel;

			return _setupRewardsComponentCommand.ExecuteAsync(
				crabComponent.RewardsComponent,
				crabModel.RewardViews,
				StopToken);
		}

		private void ShowExtraPickIsAvailable()
		{
			PopupView.ShowPickPointer(true);
			RunCrabTeaser();
		}

		private Task FinishGameAsync(PickCrabPickResultModel pickResult, IViewContext viewContext)
		{
			var completedParts = pickResult.Rewards.CompletedParts;
			// The round number is read before the cache changes. This lets the round-complete
			// popup show the round that just ended rather than the next one.
			var prevRoundNumber = _aggregateCache.Get<ProgressPass>().Progress.RoundNumber;

			_lobbyModel.UpdateCastles(pickResult.Lobby.Castles);
			_lobbyModel.UpdateRewards(
				pickResult.Lobby.RoundRewardViews,
				pickResult.Lobby.LevelRewardViews);

			// The cached ProgressPass is replaced here only when nothing was completed. After a
			// completed round it is updated later, in CloseGameDueToCompletedRoundAsync, once the
			// map has been created.
			if (completedParts == PickCrabCompletedPart.None)
				_aggregateCache.Set(pickResult.Lobby.ProgressPass);

			// Branches by example: when the Round flag is set, only the round close runs. When
			// nothing was completed and no new game is available, the out-of-balance close runs.
			// When nothing was completed, the finish animation that offers a new game also runs.
			return new Flow(StopToken)
				.WithTask(ShowUnpickedCrabsRewardsAsync)
				.WithTask(
					() => CloseGameDueToCompletedRoundAsync(prevRoundNumber, pickResult, viewContext),
					completedParts.HasFlag(PickCrabCompletedPart.Round))
				.WithTask(
					() => CloseGameDueToOutOfBalanceAsync(pickResult),
					pickResult.FinishGameResult.IsNewGameAvailable == false && completedParts == PickCrabCompletedPart.None)
				.WithTask(
					OfferToBuyNewGameAsync,
					completedParts == PickCrabCompletedPart.None)
				.Run();
		}

		private Task ShowUnpickedCrabsRewardsAsync()
		{
			// Opened crabs were already bound when they were picked, so only the unopened ones get
			// their models here before their rewards are revealed together.
			return new Flow(StopToken)
				.WithTasks(() =>
					PopupView.CrabComponents.Zip(Data.Crabs,
						(component, model) => model.IsOpened
							? Task.CompletedTask
							: SetupCrabAsync(component, model)))
				.WithTask(() => PopupView.RevealRewardsAsync(crab => !crab.IsOpened, StopToken))
				.Run();
		}

		private Task CloseGameDueToCompletedRoundAsync(int completedRoundNumber, PickCrabPickResultModel pickResult, IViewContext viewContext)
		{
			// ResultData is set before any popup, so the round outcome is already recorded even if
			// a later step is interrupted.
			ResultData = Output.RoundCompleted(pickResult.Lobby, pickResult.Rewards.CompletedParts);

			return new Flow(StopToken)
				.WithTask(() => ShowRoundCompleteViewAsync(completedRoundNumber, pickResult, viewContext))
				.WithTask(() => _rewardsHandler.HandleAsync(this, pickResult.Rewards.RoundRewardIds,
					RewardsHandlerSettings.SaveUpNoVisualizationRewardsHandlerSettings, viewContext))
				.WithTask(CreateAndAddMapAsync)
				.WithVoid(() => 
					_aggregateCache.Get<ProgressPass>().UpdateData(pickResult.Lobby.ProgressPass))
				.WithVoid(ReturnToLobby)
				.Run();
		}

		private Task CreateAndAddMapAsync()
		{
			// The true flag and the game's expiration time are passed through to the progress-pass
			// command as given.
			return _createProgressPassControllerCommand.ExecuteAsync(this, _parameters.GameData.ExpirationTime, true, ViewContext, StopToken);
		}

		private async Task CloseGameDueToOutOfBalanceAsync(PickCrabPickResultModel pickResult)
		{
			ResultData = Output.OutOfBalance(
				pickResult.Lobby,
				pickResult.FinishGameResult.FeaturesOutOfBalance);

			// The revealed rewards stay on screen for as long as the view decides before the popup
			// closes. If the controller died during that wait, nothing is closed.
			await PopupView.WaitWithRevealedRewardsAsync(StopToken);

			if (IsControllerDead)
				return;

			ReturnToLobby();
		}

		private Task OfferToBuyNewGameAsync() => PopupView.ShowFinishGameAnimationAsync(StopToken);

		private async Task ShowRoundCompleteViewAsync(
			int completedRoundNumber,
			PickCrabPickResultModel pickResult,
			IViewContext viewContext)
		{
			var isSharingChecked = false;
			// Sharing is offered only when the pick result carries a non-empty feedpost.
			var hasFeedpost = !pickResult.Rewards.Feedpost.IsEmpty;
			var behavior = _showingBehaviorFactoryResolver()
				.Setup(SaveUpShowingBehaviorUtils.SetupPopupShowingBehavior)
				.WithSharing(v => isSharingChecked = v, hasFeedpost)
				.Create();

			await ShowPopupAsync(
				vc => _viewFactory.CreateRoundCompletePopupViewAsync(
					_parameters.GameData.ThemeName,
					completedRoundNumber,
					pickResult.Rewards.CompletedParts,
					pickResult.Rewards.RoundRewardViews,
					vc,
					StopToken),
				viewContext,
				behavior);

			// Both operands are bool, so the non-short-circuit & gives the same result as &&.
			if (IsControllerAlive & isSharingChecked)
				await _feedpostSharingCommand.ExecuteAsync(this, pickResult.Rewards.Feedpost);
		}

		private async Task ShowBalloonsActivatedPopupViewAsync(PickCrabPickResultModel pickResult, IViewContext viewContext)
		{
			var isSharingChecked = false;
			// Uses the same sharing pattern as the round-complete popup and the same feedpost from
			// the pick rewards.
			var hasFeedpost = !pickResult.Rewards.Feedpost.IsEmpty;
			var behavior = _showingBehaviorFactoryResolver()
				.Setup(SaveUpShowingBehaviorUtils.SetupPopupShowingBehavior)
				.WithSharing(v => isSharingChecked = v, hasFeedpost)
				.Create();

			await ShowPopupAsync(
				vc => _viewFactory.CreateBalloonsActivatedPopupViewAsync(
					_parameters.GameData.ThemeName,
					StopToken),
					viewContext,
					behavior);

			if (IsControllerAlive & isSharingChecked)
				await _feedpostSharingCommand.ExecuteAsync(this, pickResult.Rewards.Feedpost);
		}

		/// <summary>
		/// Fire-and-forget loop. It returns at once when the game model disables teasers. Each new
		/// run takes a fresh token, and that token ends the loop when cancelled.
		/// </summary>
		private async void RunCrabTeaser()
		{
			if (!Data.ShowTeaser)
				return;

			var teaserToken = _teaserTokenGenerator.Regenerate(StopToken);

			do
			{
				// The closed crabs are recomputed on every pass because models change as crabs are
				// picked. When none are left, the loop ends.
				var closedCrabs = PopupView.CrabComponents.Where(x => x.Model.IsOpened == false).ToArray();

				if (closedCrabs.Length == 0)
					break;

				// Random.Next excludes its upper bound. For example, a minimum of 2000 and a
				// maximum of 5000 give a delay from 2000 to 4999 ms.
				var delayMs = _random.Next(PopupView.Config.MinWaitTeaserDelayMs, PopupView.Config.MaxWaitTeaserDelayMs);
				var crabComponent = closedCrabs[_random.Next(closedCrabs.Length)];

				await new Flow(teaserToken)
					.WithTask(() => _delayService.WaitSafeAsync(delayMs, PopupView.FramePulse, teaserToken))
					.WithTask(() => crabComponent.ShowTeaserAsync(teaserToken))
					.Run();
			} while (!teaserToken.IsCancellationRequested);
		}

		private void StopCrabTeaser()
		{
			_teaserTokenGenerator.CancelToken();
		}

		/// <summary>
		/// Unwraps the server's SaveUpDataModel into the payload. Only a Success status yields a
		/// result. Cancelled, Expired, UnderMaintenance, NotEnoughPoints and any other status all
		/// return an empty OperationResult after their side effects.
		/// </summary>
		private async Task<IOperationResult<T>> ProcessApiCallAsync<T>(Task<IOperationResult<SaveUpDataModel<T>>> operationTask, Action notEnoughPointsCallback = null)
		{
			var result = await operationTask;

			if (result.IsCancelled)
			{
				// A cancelled call asks for the whole game to close, without any features
				// attached.
				RequestCloseGame();
				return new OperationResult<T>();
			}

			var data = result.Result;
			switch (data.GameStatus)
			{
				case SaveUpGameStatus.Success:
					return new OperationResult<T>(result: data.Data);
				case SaveUpGameStatus.Expired:
				case SaveUpGameStatus.UnderMaintenance:
					// Both statuses close the game and pass along any features the server returned
					// as FailedData.
					RequestCloseGame(data.FailedData);
					break;
				case SaveUpGameStatus.NotEnoughPoints:
					// If the server supplied features, they are shown. Otherwise the caller's
					// callback, such as the new-game tooltip, runs; for picks no callback is
					// passed.
					if (!data.FailedData.IsNullOrEmpty())
						await ShowFeaturesAsync(data.FailedData);
					else
						notEnoughPointsCallback?.Invoke();
					break;
			}

			return new OperationResult<T>();
		}

		private Task ShowPopupAsync<TView>(
			Func<IViewContext, Task<IOperationResult<TView>>> popupFactory,
			IViewContext viewContext = null,
			IShowingBehavior showingBehavior = null)
			where TView : class, IContentViewWithResult<Unit>
		{
			// Without a behavior, the standard popup setup is used. Without a context, the
			// controller's own ViewContext is used.
			showingBehavior = showingBehavior ??
			                  _showingBehaviorFactoryResolver()
				                  .Setup(SaveUpShowingBehaviorUtils.SetupPopupShowingBehavior)
				                  .Create();
			return SaveUpShowPopupUtils.CreateAndShowPopupAsync(_showPopupCommand, _overlayFactory, popupFactory,
				viewContext ?? ViewContext, StopToken, showingBehavior: showingBehavior);
		}

		/// <summary>
		/// The popup always closes with Unit.Nothing. The real outcome reaches the lobby through
		/// ResultData.
		/// </summary>
		private void ReturnToLobby() => PopupView.DoClose(Unit.Nothing);

		private void RequestCloseGame(FeatureModel[] features = null)
		{
			// The close event is raised only while the controller is alive, so a late failure
			// after disposal does nothing.
			if (IsControllerAlive)
				DispatchBubblingEvent(new SaveUpRequestCloseEvent(features));
		}

		private Task ShowFeaturesAsync(FeatureModel[] features) =>
			SaveUpFeaturesUtils.ShowFeaturesAsync(this, _featuredTriggeringSystem, features);


		/// <summary>
		/// Returns (highest jackpot credits for the current castle, credits in this crab's rewards,
		/// whether credits were found), and (0, 0, false) for non-jackpot crabs. For example,
		/// jackpot amounts 100, 500 and 1000 with a 500 credits reward give (1000, 500, true). With
		/// no credits reward the result is (1000, 0, false), and the jackpot slot is skipped.
		/// </summary>
		private (int, int, bool) GetJackpotPrizes(PickCrabItemModel crabModel)
		{
			if (!crabModel.IsJackpot)
				return (0, 0, false);

			var prevPrize = 0;
			var isCompleted = true;
			// The amounts are cast to int, so any fractional part is dropped.
			var maxCredits = (int)_lobbyModel.GetCastle(Data.CastleNumber).JackpotRewardViews
				.Max(r => r.Amount);
			var factRewardModel = crabModel.RewardViews
				.FirstOrDefault(r => r.Type == RewardType.Credits);

			if (factRewardModel == null)
				isCompleted = false;
			else
				prevPrize = (int)factRewardModel.Amount;

			return (maxCredits, prevPrize, isCompleted);
		}
	}
}
