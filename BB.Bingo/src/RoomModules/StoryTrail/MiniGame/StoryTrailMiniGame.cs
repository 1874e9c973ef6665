/*
 * Runs the Story Trail mini-game for a round. After the base play step it lowers room music for
 * the whole run, and when triggered on room start it first shows a disconnection popup. It then
 * runs one controller-driven session, and keeps running more while the info provider reports the
 * mini-game active with nonzero round progress. Before each repeated session a fresh world view
 * and progress bar load in parallel, and the world is swapped in behind a recomplete animation. At
 * the end a city update request starts at once, a summary or a configured delay follows, and the
 * request is then awaited under a spinner overlay.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.Exception;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame;
using BB.Bingo.RoomModules.StoryTrail.Common;
using BB.Bingo.RoomModules.StoryTrail.Common.Communication.Processor;
using BB.Bingo.RoomModules.StoryTrail.Common.Communication.Processor.Result;
using BB.Bingo.RoomModules.StoryTrail.Common.Models;
using BB.Bingo.RoomModules.StoryTrail.MiniGame.Views;
using BB.Commands;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame
{
	internal class StoryTrailMiniGame : BingoMiniGameBase<IStoryTrailMiniGameView, StoryTrailMiniGameModel>
	{
		public override RoundMiniGamePriority Priority => RoundMiniGamePriority.StoryTrail;

		/// <summary>
		/// True once LoadWorldViewAsync has stored a world view; RunNextMiniGameSessionAsync checks
		/// it before starting a session.
		/// </summary>
		private bool IsWorldCreated => _worldView != null;

		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IStoryTrailMessageProcessor _storyTrailMessageProcessor;
		private readonly IStoryTrailWorldViewFactory _storyTrailWorldViewFactory;
		private readonly IStoryTrailInfoProvider _storyTrailInfoProvider;
		private readonly IOverlayFactory _overlayFactory;
		private readonly IStoryTrailViewsFactory _storyTrailViewsFactory;
		private readonly IShowPopupCommand _showPopupCommand;
		private readonly BingoEventAggregator _bingoEventAggregator;
		private readonly bool _isTriggeredOnRoomStart;
		private readonly StoryTrailConfig _config;
		private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;

		private IStoryTrailWorldView _worldView;
		/// <summary>
		/// Model handed to each session's controller. It is seeded from the provider at
		/// construction and re-read before every repeated session, because the provider's model can
		/// change between sessions.
		/// </summary>
		private StoryTrailMiniGameModel _currentMiniGameModel;

		public StoryTrailMiniGame(IStoryTrailMiniGameView view, System.Func<IPromosManager> roundPromosManagerCreateFunc,
			IMiniGamePromoViewFactory promoTimerViewFactory, ControllerBase controller, ICreateControllerCommand createControllerCommand,
			IStoryTrailMessageProcessor storyTrailMessageProcessor, IStoryTrailWorldViewFactory storyTrailWorldViewFactory,
			IStoryTrailInfoProvider storyTrailInfoProvider, IOverlayFactory overlayFactory,
			IStoryTrailViewsFactory storyTrailViewsFactory, IShowPopupCommand showPopupCommand,
			BingoEventAggregator bingoEventAggregator, bool isTriggeredOnRoomStart,
			IBingoRoomSoundsPlayer bingoRoomSoundsPlayer)
			: base(storyTrailInfoProvider.MiniGameModel, view, roundPromosManagerCreateFunc, promoTimerViewFactory, controller)
		{
			_createControllerCommand = createControllerCommand;
			_storyTrailMessageProcessor = storyTrailMessageProcessor;
			_storyTrailWorldViewFactory = storyTrailWorldViewFactory;
			_overlayFactory = overlayFactory;
			_storyTrailViewsFactory = storyTrailViewsFactory;
			
			_showPopupCommand = showPopupCommand;

			_bingoEventAggregator = bingoEventAggregator;
			_storyTrailInfoProvider = storyTrailInfoProvider;
			_currentMiniGameModel = _storyTrailInfoProvider.MiniGameModel;
			_isTriggeredOnRoomStart = isTriggeredOnRoomStart;
			_bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
			_config = storyTrailInfoProvider.Config;
		}

		public override async Task PlayGameAsync(CancellationToken token)
		{
			// The base step can end the game, so the code checks IsGameDead or IsGameAlive after
			// this and several later awaits before continuing.
			await base.PlayGameAsync(token);

			if (IsGameDead)
			{
				return;
			}

			// The fade runs from volume 1 to the configured low city volume and is scoped to this
			// using block, so its handle is disposed on every exit path, including early returns
			// and caught exceptions.
			using (_bingoRoomSoundsPlayer
			       .FadeRoomBackMusicModal(1f, _config.CityMusicLowVolume, _config.FadeCityMusicVolumeDurationMs,
				       MiniGameView.FramePulse))
			{
				try
				{
					// Only a room-start trigger shows the disconnection popup first, and only that
					// case ends with the summary controller instead of a plain delay.
					if (_isTriggeredOnRoomStart)
					{
						await ShowDisconnectionPopupAsync();
						if (IsGameDead)
						{
							return;
						}
					}

					await RunMiniGameSessionAsync(token);

					// The model is refreshed on each pass, and zero round progress ends the loop
					// even while the provider still reports the game active. For example, active
					// with RoundProgress 0 breaks out without running another session.
					while (IsGameAlive && _storyTrailInfoProvider.IsMiniGameActive)
					{
						_currentMiniGameModel = _storyTrailInfoProvider.MiniGameModel;

						if (_currentMiniGameModel.RoundProgress == 0)
						{
							break;
						}

						await RunNextMiniGameSessionAsync(token);
					}

					// Started before the summary or delay so the request runs alongside them; it
					// uses StopToken rather than the play token.
					Task processCheckUpdateTask = ProcessCityCheckUpdateAsync();

					if (_isTriggeredOnRoomStart)
					{
						await ActivateSummaryControllerAsync(StopToken);
					}
					else
					{
						await MonosyneTimer.WaitSafeAsync(_config.EndMiniGameDelayMs, MiniGameView.FramePulse, token);
					}

					if (IsGameAlive)
					{
						// The spinner covers only the time the update still needs after the
						// summary or delay; if the update already finished, the overlay is shown
						// and removed at once.
						using (_overlayFactory.Show(Controller.ViewContext, OverlaySettings.SpinnerOverlay))
						{
							await processCheckUpdateTask;
						}
					}
				}
				catch (BingoGameException bingoGameException)
				{
					// Game-level failures, including the one ProcessCityCheckUpdateAsync throws on
					// an unsuccessful response, are raised as a room error event instead of
					// propagating. Other exception types are not caught here.
					_bingoEventAggregator.Room.RoomError.Raise(bingoGameException);
				}
			}
		}

		/// <summary>
		/// Runs one session by creating a StoryTrailMiniGameController from the current model, the
		/// shared mini-game view and the message processor, under a child view context. That
		/// context is disposed once the awaited create call returns.
		/// </summary>
		private async Task RunMiniGameSessionAsync(CancellationToken token)
		{
			using (IViewContext viewContext = Controller.ViewContext.CreateChild())
			{
				var param = new StoryTrailMiniGameController.Parameters(_currentMiniGameModel, MiniGameView, _storyTrailMessageProcessor);

				await _createControllerCommand.CreateAndAddControllerAsync<StoryTrailMiniGameController, StoryTrailMiniGameController.Parameters>(
					Controller, param,
					context: viewContext, token: token);
			}
		}

		private async Task RunNextMiniGameSessionAsync(CancellationToken token)
		{
			// World and progress bar load concurrently. A session then runs only if a world view
			// exists and the game is still alive.
			await Task.WhenAll(LoadWorldViewAsync(token), LoadProgressBarViewAsync(token));

			if (IsWorldCreated && IsGameAlive)
			{
				await RunMiniGameSessionAsync(token);
			}
		}

		/// <summary>
		/// Only a completed factory result is used, so any other outcome leaves the current world
		/// in place. If the game died during loading, the new view is disposed because nothing else
		/// would take it.
		/// </summary>
		private async Task LoadWorldViewAsync(CancellationToken token)
		{
			OperationResult<IStoryTrailWorldView> worldViewResult =
				await _storyTrailWorldViewFactory.CreateWorldViewAsync(true, token);

			if (worldViewResult.IsCompleted)
			{
				if (IsGameAlive)
				{
					_worldView = worldViewResult.Result;
					// Subscribes to ReadyToChangeWorld before the recomplete animation starts, so
					// the event cannot be missed if the view raises it early.
					Task waitForReadyToChangeWorldEventTask =
						TaskUtils.FromEventSafe((action) => MiniGameView.ReadyToChangeWorld += action,
							(action) => MiniGameView.ReadyToChangeWorld -= action, token);

					Task showRecompleteTask = Task.CompletedTask;

					// Starts the recomplete animation without awaiting it, waits for the ready
					// signal, then swaps the old world for the new one and centres on the
					// character while the animation runs. It waits for the animation to finish
					// before resetting scenarios.
					await new Flow(token, "LoadWorldViewFlow")
						.WithVoid(() => { showRecompleteTask = MiniGameView.ShowRecompleteAnimationAsync(); })
						.WithTask(() => waitForReadyToChangeWorldEventTask)
						.WithVoid(() => { MiniGameView.RemoveWorld(); })
						.WithVoid(() => { MiniGameView.AddWorld(_worldView); })
						.WithVoid(() => { MiniGameView.CenterByCharacterPosition(); })
						.WithTask(() => showRecompleteTask)
						.WithVoid(() => { MiniGameView.ResetScenarios(); }).Run();
				}
				else
				{
					worldViewResult.Result.Dispose();
				}
			}
		}

		private async Task LoadProgressBarViewAsync(CancellationToken token)
		{
			// The old bar is removed before loading, so a cancelled load leaves the view with no
			// progress bar.
			MiniGameView.RemoveProgressBar();
			var progressBarViewResult =
				await _storyTrailViewsFactory.CreateMiniGameProgressBarViewAsync(token);

			if (progressBarViewResult.IsCancelled)
			{
				return;
			}

			IStoryTrailMiniGameProgressBarView progressBarView = progressBarViewResult.Result;
			MiniGameView.AddProgressBar(progressBarView);
		}

		/// <summary>
		/// If the game died while the message was processed, the result is ignored. A failed result
		/// becomes a BingoGameException carrying code 35026 and the processor's error message. A
		/// successful one is dispatched as RoomModulesUpdatedEvent with the returned city modules.
		/// </summary>
		private async Task ProcessCityCheckUpdateAsync()
		{
			StoryTrailCheckUpdateMessageResult result = await _storyTrailMessageProcessor.ProcessCityUpdateMessageAsync(StopToken);

			if (IsGameDead)
			{
				return;
			}

			if (!result.IsSuccess)
			{
				throw new BingoGameException(35026, result.ErrorMessage);
			}

			await Controller.DispatchAsyncEventAsync(new RoomModulesUpdatedEvent(result.CityModulesDto));
		}

		/// <summary>
		/// The popup is built from the model's won bingo count and closes automatically after the
		/// configured duration, with the DefaultNoTapOutside behavior. The view is disposed after
		/// showing, and cancelled creation skips the popup silently.
		/// </summary>
		private async Task ShowDisconnectionPopupAsync()
		{
			var popupViewResult = await _storyTrailViewsFactory.CreateMiniGameDisconnectionPopupViewAsync(MiniGameModel.WonBingoCount, StopToken);

			if (popupViewResult.IsCancelled)
			{
				return;
			}

			using (IStoryTrailMiniGameDisconnectionPopupView popupView = popupViewResult.Result)
			{
				await _showPopupCommand.ShowPopupWithAutoCloseAsync(popupView,
					_storyTrailInfoProvider.Config.DisconnectionPopupDurationMs,
					Controller.ViewContext, StopToken, MiniGameView.FramePulse, ShowingBehaviors.DefaultNoTapOutside);
			}
		}

		/// <summary>
		/// The summary controller is created under its own child view context, which is disposed
		/// when the awaited create call returns.
		/// </summary>
		private async Task ActivateSummaryControllerAsync(CancellationToken token)
		{
			using (IViewContext viewContext = Controller.ViewContext.CreateChild())
			{
				await _createControllerCommand.CreateAndAddControllerAsync<StoryTrailMiniGameSummaryController>(
					Controller, context: viewContext, token: token);
			}
		}
	}
}
