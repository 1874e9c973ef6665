/*
 * Runs the snakes-and-ladders dice minigame by filling in the hooks that
 * DiceMinigameControllerBase calls. OnInitialize builds the step-action scheduler,
 * LoadUiConfigAsync stores the theme's UI config in the shared context, and
 * CreateMinigameViewAsync keeps the built view in _view, which every later hook uses. When the
 * minigame is shown, the controller subscribes to meeple-moving events and the dashboard map
 * button, shows tutorial popups, reveals the meeple and triggers featured content.
 * OnMinigameHidden removes both subscriptions. The board camera follows the context's current tile
 * after each roll and scrolls to every destination tile the meeple moves to.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Boosts;
using BB.Features.Dice.Common;
using BB.Features.Dice.Common.Animators;
using BB.Features.Dice.Common.Commands;
using BB.Features.Dice.Common.Factories;
using BB.Features.Dice.Common.Scheduling;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Popups;
using BB.Features.Dice.Communication.Analytics;
using BB.Features.Dice.Communication.Api;
using BB.Features.Dice.Controllers;
using BB.Features.Dice.SnakesAndLadders.Builders;
using BB.Features.Dice.SnakesAndLadders.Data;
using BB.Features.Dice.SnakesAndLadders.Views;
using BB.Features.Dice.SnakesAndLadders.Views.Popups;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Utils;
using Core;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Dice.SnakesAndLadders
{
	internal class SnakesAndLaddersMinigameController : DiceMinigameControllerBase
	{
		/// <summary>
		/// Takes the controller itself as its argument and is called once, in OnInitialize, to
		/// build the scheduler.
		/// </summary>
		private readonly Func<DiceMinigameControllerBase, SnakesAndLaddersCompleteStepActionScheduler>
			_snakesAndLaddersStepActionSchedulerFactory;

		private readonly ISnakesAndLaddersMinigameViewBuilder _minigameViewBuilder;

		/// <summary>
		/// The same context object is also handed twice to the base constructor, so the theme name,
		/// current tile index and data features read here are what the base class sees too.
		/// </summary>
		private readonly ISnakesAndLaddersMinigameContext _context;

		private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;

		private readonly ICreateAndShowDiceMapPopupCommand _createAndShowDiceMapPopupCommand;

		/// <summary>
		/// Set only by CreateMinigameViewAsync when the build completes; the show, hide, scroll and
		/// map hooks all dereference it without a null check.
		/// </summary>
		private ISnakesAndLaddersMinigameView _view;

		public SnakesAndLaddersMinigameController(
			Func<DiceMinigameControllerBase, SnakesAndLaddersCompleteStepActionScheduler> snakesAndLaddersStepActionSchedulerFactory,
			ISnakesAndLaddersMinigameViewBuilder minigameViewBuilder,
			ISnakesAndLaddersMinigameContext context,
			IBoostsManager boostsManager,
			IDicePathResolver dicePathResolver,
			IDiceMinigameViewsFactory minigameViewsFactory,
			IDiceRollAnimator diceRollAnimator,
			DiceEventAggregator diceEventAggregator,
			IDiceCommunicationService diceCommunicationService,
			IShowPopupCommand showPopupCommand,
			IDiceDispatcher diceDispatcher,
			IFeaturedTriggeringSystem featuredTriggeringSystem,
			IDiceAssetsLoader assetsLoader,
			IOverlayFactory overlayFactory,
			ICreateAndShowDiceMapPopupCommand createAndShowDiceMapPopupCommand,
			DiceAnalytics diceAnalytics)
			: base(boostsManager, dicePathResolver, minigameViewsFactory, diceRollAnimator, diceEventAggregator,
				diceCommunicationService, showPopupCommand, context, context, diceDispatcher,
				featuredTriggeringSystem, assetsLoader, overlayFactory, diceAnalytics)
		{
			_snakesAndLaddersStepActionSchedulerFactory = snakesAndLaddersStepActionSchedulerFactory;

			_context = context;
			_featuredTriggeringSystem = featuredTriggeringSystem;
			_createAndShowDiceMapPopupCommand = createAndShowDiceMapPopupCommand;

			_minigameViewBuilder = minigameViewBuilder;
		}

		protected override void OnInitialize()
		{
			StepActionScheduler = _snakesAndLaddersStepActionSchedulerFactory(this);
		}

		protected async override Task OnReadyToMakeRollAsync()
		{
			await base.OnReadyToMakeRollAsync();

			// The controller may be torn down while the base await runs, so the scroll is skipped
			// in that case; passing false takes the animated ScrollTo path rather than jumping.
			if (IsControllerAlive)
			{
				_view.ScrollToTile(_context.CurrentTileIndex, false);
			}
		}

		protected async override Task LoadUiConfigAsync()
		{
			// Requests the theme's UI config with SnakesAndLaddersUiConfig.Default supplied to the
			// factory, then hands the result to the context as its animation config.
			var uiConfig = await MinigameViewsFactory.GetUiConfigAsync(
				_context.ThemeName,
				SnakesAndLaddersUiConfig.Default,
				StopToken);

			_context.SetAnimationConfig(uiConfig);
		}

		protected async override Task<IOperationResult<IMinigameView>> CreateMinigameViewAsync()
		{
			var viewResult = await _minigameViewBuilder.BuildAsync(StopToken);

			// A failed or cancelled build leaves _view unset, but the result is still returned so
			// the base class sees the failure.
			if (viewResult.IsCompleted)
			{
				_view = viewResult.Result;
			}

			return viewResult;
		}

		protected async override void OnMinigameShowed()
		{
			// Subscribes before any await, so meeple moves raised while the tutorials are showing
			// still scroll the board.
			EventAggregator.MeepleMoving.Subscribe(OnMeepleMoving);

			base.OnMinigameShowed();

			await ShowTutorialPopupsAsync();

			// The tutorials are awaited, and the controller may die during them; returning here
			// keeps a dead controller from hooking the map button or showing the meeple.
			if (IsControllerDead)
			{
				return;
			}

			// Attached only after the tutorials finish, so map clicks made earlier are not handled
			// by this controller.
			_view.Dashboard.MapButtonClicked += OnMapButtonClicked;

			await ShowMeepleAsync();

			if (IsControllerAlive)
			{
				// Featured content is triggered in a child view context, and only after the meeple
				// has appeared.
				await ViewContext.ExecuteInChildAsync(c =>
					_featuredTriggeringSystem.TriggerAsync(_context.GetDataFeatures, this, c));
			}
		}

		protected override void OnMinigameHidden()
		{
			// Mirrors OnMinigameShowed's two subscriptions, so a later show does not add a second
			// handler.
			_view.Dashboard.MapButtonClicked -= OnMapButtonClicked;
			EventAggregator.MeepleMoving.Unsubscribe(OnMeepleMoving);

			base.OnMinigameHidden();
		}

		protected async override Task ShowMissionMapAsync()
		{
			// Both using blocks dispose when the popup task ends, even if it throws, so the map
			// button stays blocked exactly as long as the map popup is running.
			using (var childContext = ViewContext.CreateChild())
			using (_view.Dashboard.BlockMapButton())
			{
				await _createAndShowDiceMapPopupCommand.ExecuteAsync<ISnakesAndLaddersMapPopupView>(
					childContext, new DicePopupShowingBehavior(true, false), StopToken);
			}
		}

		private void OnMeepleMoving(int destinationTileIndex)
		{
			// Every move scrolls to the destination tile with the animated path, not a jump.
			_view.ScrollToTile(destinationTileIndex, false);
		}

		private Task ShowMeepleAsync()
		{
			// The meeple is placed on the current tile and the board jumps there before the appear
			// animation starts, so the meeple never appears on the wrong tile or off screen.
			_view.UpdateMeeplePosition(_context.CurrentTileIndex);
			_view.ScrollToTile(_context.CurrentTileIndex, true);

			return _view.Meeple.AppearAsync();
		}

		/// <summary>
		/// Event handlers return void, so this wrapper starts the map popup and does not pass a
		/// task back to the dashboard.
		/// </summary>
		private async void OnMapButtonClicked()
		{
			await ShowMissionMapAsync();
		}
	}
}
