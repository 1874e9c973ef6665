/*
 * Plays the animated sequences of an obstacle trail mini-game: dropped tools flying into the
 * inventory, tier start and finish, fully or partly filling an obstacle, building the next map
 * part, and completed-obstacle tooltips. Each public method chains view animations, sounds and
 * frame-pulse timers into a named Flow bound to the caller's cancellation token, and returns the
 * task of running it. Views come from the views factory as operation results; cancelled or late
 * results are disposed and the step ends early. Several steps wait on view events through
 * TaskUtils.FromEventSafe. The caller's inventory counts, remaining-obstacle list and
 * model.InventoryWasShown flag are changed in place as the steps run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Bingo.RoomModules.ObstacleTrail.Common.Communication.Service;
using BB.Bingo.RoomModules.ObstacleTrail.Common.Models;
using BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common
{
	internal class ObstacleTrailAnimator : IObstacleTrailAnimator
	{
		/// <summary>
		/// Creates fly tool views, reward views and map part views; each call returns an operation
		/// result that can come back cancelled and must be disposed if unused.
		/// </summary>
		private readonly IObstacleTrailViewsFactory _obstacleTrailViewsFactory;
		private readonly IItemFlyAnimator _flyAnimator;
		/// <summary>
		/// Supplies Config, the source of every duration, delay, indent and transition type used
		/// here.
		/// </summary>
		private readonly IObstacleTrailInfoProvider _infoProvider;
		private readonly IObstacleTrailSoundPlayer _soundPlayer;
		/// <summary>
		/// Used only to report that a completed-obstacle tooltip was shown.
		/// </summary>
		private readonly IObstacleTrailCommunicationService _communicationService;

		public ObstacleTrailAnimator(IObstacleTrailViewsFactory obstacleTrailViewsFactory,
			IItemFlyAnimator flyAnimator,
			IObstacleTrailInfoProvider infoProvider,
			IObstacleTrailSoundPlayer soundPlayer,
			IObstacleTrailCommunicationService communicationService)
		{
			_obstacleTrailViewsFactory = obstacleTrailViewsFactory;
			_flyAnimator = flyAnimator;
			_infoProvider = infoProvider;
			_soundPlayer = soundPlayer;
			_communicationService = communicationService;
		}

		public Task RunInventoryFlowAsync(IObstacleTrailTierContentView view, ObstacleTrailMiniGameModel model,
			IList<ObstacleTrailObstacleModel> remainingObstacles, Dictionary<int, int> inventoryTools,
			CancellationToken token)
		{
			// Adds every dropped amount into inventoryTools before any animation runs, so the
			// counts are already final while the flights play. Duplicate tool types accumulate;
			// for example, {3: 2} plus drops (3, 4) and (3, 1) gives {3: 7}. A tool type missing
			// from the dictionary makes the indexer throw KeyNotFoundException.
			model.DroppedTools.ForEach(dt => inventoryTools[dt.ToolType] += dt.Amount);

			var flow = new Flow(token, "InventoryFlow");

			// Runs in order: show the bag with the number of drops, fly each tool in, show at most
			// one completed-obstacle tooltip, then shrink the inventory.
			return flow
				.WithTask(() => view.InventoryView.ShowAsync(model.DroppedTools.Count))
				.WithTask(() => AddToolsToInventoryAsync(view, remainingObstacles, model, token))
				.WithTask(() => ShowObstacleProgressBarTooltipAsync(view, token))
				.WithTask(() => view.InventoryView.DecreaseAsync(token))
				.Run();
		}

		public async Task RunFinishTierFlowAsync(int tierId, IObstacleTrailTierContentView tierContentView,
			IReadOnlyList<RewardModel> rewards, CancellationToken token)
		{
			// All three event waits are subscribed before the reward view is created and before
			// the flow starts. Events raised during the factory await or ShowFinalAsync therefore
			// still complete these tasks.
			var startFinalRewardsFlyTask = TaskUtils.FromEventSafe(
				a => tierContentView.PageNextTierView.StartFinalRewardsFlyRequested += a,
				a => tierContentView.PageNextTierView.StartFinalRewardsFlyRequested -= a, token);

			// Attached directly, apart from the one-shot wait below, so the collecting sound plays
			// each time the event is raised.
			tierContentView.PageNextTierView.StartCollectingTierRewards += () =>
			{
				_soundPlayer.PlayCollectingRewardsSound();
			};
			var startCollectingTierRewardsTask = TaskUtils.FromEventSafe(
				a => tierContentView.PageNextTierView.StartCollectingTierRewards += a,
				a => tierContentView.PageNextTierView.StartCollectingTierRewards -= a, token);

			tierContentView.PageNextTierView.CharacterView.StartFinalAnimation += () =>
			{
				_soundPlayer.StopCharacterSlidingSound();
				_soundPlayer.PlayTierFinishedSound();
			};
			var startFinalSoundTask = TaskUtils.FromEventSafe(
				a => tierContentView.PageNextTierView.CharacterView.StartFinalAnimation += a,
				a => tierContentView.PageNextTierView.CharacterView.StartFinalAnimation -= a, token);

			// Creates the final rewards view up front; if creation or the token is cancelled, any
			// created view is disposed and no finish animation runs.
			var creationResult = await _obstacleTrailViewsFactory.CreateRewardViewAsync(tierId, rewards, token, true);
			if (creationResult.IsCancelled || token.IsCancellationRequested)
			{
				creationResult.DisposeIfCompleted();
				return;
			}

			var finalRewardsView = creationResult.Result;

			var flow = new Flow(token, "FinishTierFlow");

			// Hides the progress bar, shows the final page, waits for all three page events,
			// attaches the rewards view to its placeholder, then holds for EndTierDelayMs on the
			// frame pulse.
			await flow.
				WithVoid(() => tierContentView.ProgressBar.HideProgressAsync())
        .WithVoid(() => tierContentView.PageNextTierView.ShowFinalAsync())
				.WithTasks(() => new[] { startFinalRewardsFlyTask, startCollectingTierRewardsTask, startFinalSoundTask })
        .WithVoid(() => tierContentView.PageNextTierView.FinalRewardsPlaceholder.AddChild(finalRewardsView))
        .WithTask(() => MonosyneTimer.WaitSafeAsync(_infoProvider.Config.EndTierDelayMs, tierContentView.FramePulse, token))
        .Run();
		}

		public Task RunStartTierFlowAsync(IObstacleTrailTierContentView tierContentView, ObstacleTrailLevelModel currentLevel, 
			ObstacleTrailGameModel currentTrail, CancellationToken token)
		{
			// First throws InvalidOperationException if no obstacle in the level has the trail's
			// start obstacle number.
			var currentObstacle = currentLevel.Obstacles.First(o => o.Number == currentTrail.StartPosition.ObstacleNumber);

			var flow = new Flow(token, "StartTierFlow");
			
			// The intro and the progress bar appearance run together. Next comes a step that waits
			// for the page's container request. After that, the sliding sound, start animation,
			// background scroll and first progress increase all run over StartGameDurationMs, then
			// the zoom in and the obstacle entry.
			return flow
				.WithTasks(() => new[]
				{
					tierContentView.PageCurrentTierView.ShowIntroAsync(),
					tierContentView.ProgressBar.ShowAppearanceProgressAsync(),
				})
				.WithVoid(async () =>
				{
					// This subscription is made only when the step runs, unlike the finish flow,
					// which subscribes before the flow starts.
					await TaskUtils.FromEventSafe(
						a => tierContentView.PageCurrentTierView.StartContainerAnimationRequested += a,
						a => tierContentView.PageCurrentTierView.StartContainerAnimationRequested -= a, token);

					// Skips starting the slide once the token is cancelled.
					if (!token.IsCancellationRequested)
					{
						tierContentView.StartTierSlideAnimation();
					}
				})
				.WithTasks(() => new[]
					{
						_soundPlayer.PlayCharacterSlidingSoundWithDurationAndFadeAsync(
							tierContentView.PageCurrentTierView.StartGameDurationMs, 
							_infoProvider.Config.CharacterSlidingSoundFadeDurationMs,
							tierContentView.FramePulse, token),
						tierContentView.PageCurrentTierView.PlayStartAsync(),
						tierContentView.ScrollableBackgroundComponent.ScrollToProgressAsync(currentObstacle.Number,
							(int)(tierContentView.PageCurrentTierView.StartGameDurationMs), token),
						tierContentView.ProgressBar.FirstIncreaseProgressBarAsync(
							_infoProvider.Config.ProgressBarSliderIndent,
							tierContentView.PageCurrentTierView.StartGameDurationMs, token)
					})
				.WithTask(() => tierContentView.ZoomInAnimationAsync(token))
				.WithTask(() => tierContentView.PageCurrentTierView.ObstacleView.EntryAsync(), currentObstacle.ShowTooltip)
				.Run();
		}

		public Task RunObstacleCompleteFlowAsync(
			IObstacleTrailTierContentView tierContentView, ObstacleTrailLevelModel currentLevel,
			ObstacleTrailObstacleModel obstacle,
			ObstacleTrailCompleteObstacleModel completeObstacle,
			IList<ObstacleTrailObstacleModel> remainingObstacles,
			ObstacleTrailMiniGameModel model, ObstacleTrailGameModel currentTrail, int progressDurationMs, bool isLastObstacle,
			bool isStartingObstacle, IReadOnlyDictionary<int, int> inventoryTools, CancellationToken token)
		{
			// Subscribed when the flow is built, so a request raised by the obstacle view during
			// earlier steps still completes the task awaited in CollectObstacleRewardAsync.
			var startCollectingRewardsTask = TaskUtils.FromEventSafe(
				a => tierContentView.PageCurrentTierView.ObstacleView.StartCollectingRewardsRequested += a,
				a => tierContentView.PageCurrentTierView.ObstacleView.StartCollectingRewardsRequested -= a, token);
			
			// Assigned by a later step and read inside the last WithTasks lambda. The closure
			// reads the variable's value at the moment the lambda is invoked, not when the flow is
			// built.
			Task finalSlidingTask = null;

			var flow = new Flow(token, "ObstacleCompleteFlow");

			return flow
				.WithTask(() => tierContentView.InventoryView.AppearAsync(token), model.InventoryWasShown)
        .WithTask(() => tierContentView.PageCurrentTierView.CharacterView.ProcessObstacleAsync())
        .WithVoid(() => tierContentView.PageCurrentTierView.ObstacleView.ProcessObstacleAsync())
				.WithVoid(() => _soundPlayer.PlayFillObstacleSound(obstacle.ToolTypeNeeded, progressDurationMs, tierContentView.FramePulse, token))
				.WithTasks(() => new[]
        {
          tierContentView.PageCurrentTierView.ObstacleView.SetProgressAnimatedAsync(
                obstacle.ToolAmountNeeded, progressDurationMs),
          ShowChangeToolAmountAnimationAsync(
              tierContentView.InventoryView.GetTool(obstacle.ToolTypeNeeded),
              currentTrail, obstacle, isStartingObstacle, inventoryTools, progressDurationMs, 
              token)
        })
        .WithVoid(() => remainingObstacles.Remove(remainingObstacles.First()))
        .WithVoid(() => tierContentView.ProgressBar.ShowCompleteCurrentObstacle(currentLevel.Obstacles.Count - remainingObstacles.Count, currentLevel.Obstacles.Count))
        .WithVoid(() => tierContentView.PageCurrentTierView.ObstacleView.CompletedAsync())
        .WithVoid(() =>
        {
        	// Not awaited. The flag set below is the value passed with the AppearAsync step in
        	// this flow and in the not-full-progress flow.
        	tierContentView.InventoryView.HideAsync();
        	model.InventoryWasShown = true;
        })
				.WithVoid(() => SwitchCharacter(tierContentView, token))
        .WithTask(async () => await CollectObstacleRewardAsync(currentLevel.Number,
        	currentLevel.Obstacles.First(o => o.Number == completeObstacle.ObstacleNumber).Rewards, tierContentView, startCollectingRewardsTask, token))
				.WithTask(() => tierContentView.ZoomOutAnimationAsync(token))
				.WithVoid(() =>
				{
					tierContentView.ZoomFinalAnimationAsync(token);
				}, completeObstacle.IsLast)
        .WithVoid(() => tierContentView.PageCurrentTierView.PlayFinishAsync())
        .WithTask(() =>
        {
					// The last obstacle plays the sliding sound without a duration; any other
					// fades it over the next page's StartGameDurationMs. The step returns at once
					// so the sound keeps running and is joined in the final parallel step.
					finalSlidingTask = isLastObstacle
            ? _soundPlayer.PlayCharacterSlidingSoundAsync()
            : _soundPlayer.PlayCharacterSlidingSoundWithDurationAndFadeAsync(
	            (int)tierContentView.PageNextTierView.StartGameDurationMs,
	            _infoProvider.Config.CharacterSlidingSoundFadeDurationMs, 
	            tierContentView.FramePulse, token);

					return Task.CompletedTask;
        })
        .WithVoid(async () =>
        {
        	// Waits for the next page's container request, then plays the finish slide for the
        	// last obstacle or the transition slide otherwise, unless cancelled.
        	await TaskUtils.FromEventSafe(
        		a => tierContentView.PageNextTierView.StartContainerAnimationRequested += a,
        		a => tierContentView.PageNextTierView.StartContainerAnimationRequested -= a, token);
		      
        	if (!token.IsCancellationRequested)
        	{
        		if (completeObstacle.IsLast)
        		{
        			tierContentView.FinishTierSlideAnimation();
        		}
        		else
        		{
        			tierContentView.TransitionSlideAnimation();
        		}
        	}
        })
        .WithTasks(() => new[]
        {
          finalSlidingTask,
          tierContentView.PageNextTierView.PlayStartAsync(),
          tierContentView.ScrollableBackgroundComponent.ScrollToProgressAsync(obstacle.Number + 1,
            (int)tierContentView.PageNextTierView.StartGameDurationMs, token),
          tierContentView.ProgressBar.UpdateProgressBarObstacleAsync(_infoProvider.Config.ProgressBarSliderIndent,
            tierContentView.PageNextTierView.StartGameDurationMs, completeObstacle.IsLast, token)
        })
				.Run();
    }

		public Task RunObstacleNotFullProgressFlowAsync(IObstacleTrailTierContentView tierContentView,
			ObstacleTrailGameModel currentTrail, ObstacleTrailMiniGameModel model,
			ObstacleTrailObstacleModel currentObstacle, IReadOnlyDictionary<int, int> inventoryTools,
			int progressDurationMs, CancellationToken token)
		{
			var flow = new Flow(token, "ObstacleNotFullProgressFlow");

			return flow
				.WithTask(() => tierContentView.InventoryView.AppearAsync(token), model.InventoryWasShown)
				.WithTask(() => tierContentView.PageCurrentTierView.CharacterView.ProcessObstacleAsync())
				.WithVoid(() => tierContentView.PageCurrentTierView.ObstacleView.ProcessObstacleAsync())
				.WithVoid(() => _soundPlayer.PlayFillObstacleSound(currentObstacle.ToolTypeNeeded, progressDurationMs, tierContentView.FramePulse, token))
				.WithTasks(() => new[]
				{
					tierContentView.PageCurrentTierView.ObstacleView.SetProgressAnimatedAsync(currentTrail.EndPosition.ProgressOnObstacle, progressDurationMs),
					tierContentView.InventoryView.GetTool(currentObstacle.ToolTypeNeeded)
						.ShowChangeToolAmountAnimationAsync(inventoryTools[currentObstacle.ToolTypeNeeded], 0, progressDurationMs, token)
				})
				.WithVoid(() => tierContentView.PageCurrentTierView.ObstacleView.EndProcessAsync())
				.WithTasks(() => new[]
				{
					tierContentView.PageCurrentTierView.CharacterView.StopProcessObstacleAsync(),
					tierContentView.InventoryView.GetTool(currentObstacle.ToolTypeNeeded).ToResetStateAsync(token)
				})
				.WithTask(() =>
				{
					// Unlike the complete flow, the inventory hide here is awaited as the last
					// step.
					model.InventoryWasShown = true;
					return tierContentView.InventoryView.HideAsync();
				})
				.Run();
		}

		public Task RunUpdateTierFlowAsync(
			IObstacleTrailTierContentView tierContentView,
			ObstacleTrailObstacleModel obstacle, ObstacleTrailObstacleModel nextObstacle, ObstacleTrailLevelModel currentLevel,
			CancellationToken token)
		{
			// Builds and adds the next map part page, then zooms in, then runs the obstacle entry.
			var flow = new Flow(token, "UpdateTierFlow")
				.WithTask(() => UpdateTierContentAsync(tierContentView, currentLevel, nextObstacle, token))
				.WithTask(() => tierContentView.ZoomInAnimationAsync(token));

			return flow.WithTask(() => tierContentView.PageCurrentTierView.ObstacleView.EntryAsync(), obstacle.ShowTooltip).Run();
		}

		public Task RunUncompletedProgressFlowAsync(IObstacleTrailTierContentView tierContentView, CancellationToken token)
		{
			var flow = new Flow(token, "UncompletedProgressFlow");

			// Ends the character's process first, then stops the obstacle's process.
			return flow
				.WithTask(() => tierContentView.PageCurrentTierView.CharacterView.EndProcessAsync())
				.WithTask(() => tierContentView.PageCurrentTierView.ObstacleView.StopProcessAsync())
				.Run();
		}

		public Task RunShowNextCompletedObstacleTooltipFlowAsync(
			IObstacleTrailProgressBarObstacleView obstacleBarView, IFramePulse framePulse, CancellationToken token)
		{
			// Shows the tooltip at once and returns only the timed wait; hiding is left to the
			// caller, as ShowObstacleProgressBarTooltipAsync does.
			obstacleBarView.ShowCompletedObstacleTooltip();

			return MonosyneTimer.WaitSafeAsync(_infoProvider.Config.CompletedObstacleTooltipDurationMs, framePulse, token);
		}

		private static AbstractAction GetFlyItemAction(IContentView actionView, AbstractNode from, AbstractNode to,
			AbstractIntervalAction action, float durationMs)
		{
			// Runs the given interval action at the same time as a linear move of the view's
			// content from one node to another over durationMs.
			return new Parallel(
				action,
				new LinearMoveFromToObjectAction(actionView.Content, from, to, durationMs));
		}

		private static void ShowProgressBarObstacleLightAnimation(IObstacleTrailTierContentView view,
			ObstacleTrailToolModel droppedItem, IList<ObstacleTrailObstacleModel> remainingObstacles)
		{
			// Selects uncompleted progress-bar obstacles that need the dropped tool type, in the
			// bar's order; with none, only the behind-screen light plays.
			var noCompletedObstacles = view.ProgressBar.ProgressBarObstacleViews
				.Where(p => !p.IsCompleted && p.ObstacleToolType == droppedItem.ToolType).ToList();

			if (noCompletedObstacles.Count == 0)
			{
				view.ProgressBar.HideBehindScreenLightAnimation();
				view.ProgressBar.ShowBehindScreenLightAnimation();

				return;
			}

			// Spreads the dropped amount across the matching obstacles. Example: dropping 5, the
			// first needs 4 with progress 1, so 3 are needed; 5 > 3 fills it and leaves 2. The
			// next needs 6 with progress 0; 2 ≤ 6, so 2 are added and the method returns.
			var addingAmount = droppedItem.Amount;

			foreach (var progressBarObstacleView in noCompletedObstacles)
			{
				progressBarObstacleView.HideLightAnimation();
				progressBarObstacleView.ShowLightAnimation();

				var obstacle = remainingObstacles.FirstOrDefault(o => o.Number == progressBarObstacleView.ObstacleNumber);

				// A bar obstacle with no model among remainingObstacles stops the whole
				// distribution, with no leftover light.
				if (obstacle == null)
					return;

				// The cast truncates fractional progress; a value of 1.7 counts as 1.
				var amountNeeded = obstacle.ToolAmountNeeded - (int)progressBarObstacleView.ProgressValue;

				// The comparison is strict, so an amount exactly equal to what is needed takes the
				// lower branch, fills the obstacle there and returns.
				if (addingAmount > amountNeeded)
				{
					progressBarObstacleView.SetProgressBar(obstacle.ToolAmountNeeded, obstacle.ToolAmountNeeded);
					addingAmount -= amountNeeded;

					continue;
				}

				// SetProgressBar adds the amount to the bar's progress. The early return also skips
				// the leftover light.
				progressBarObstacleView.SetProgressBar(addingAmount, obstacle.ToolAmountNeeded);
				return;
			}

			// Reached only when every matching obstacle was filled with some amount still left
			// over.
			if (addingAmount > 0)
			{
				view.ProgressBar.HideBehindScreenLightAnimation();
				view.ProgressBar.ShowBehindScreenLightAnimation();
			}
		}

		private async Task AddToolsToInventoryAsync(IObstacleTrailTierContentView view,
			IList<ObstacleTrailObstacleModel> remainingObstacles, ObstacleTrailMiniGameModel model,
			CancellationToken token)
		{
			// One fly view per dropped tool, indexed in step with model.DroppedTools.
			var creationResult = await _obstacleTrailViewsFactory.CreateFlyToolViewsAsync(model.DroppedTools, token);
			if (token.IsCancellationRequested || creationResult.IsCancelled)
			{
				creationResult.DisposeIfCompleted(); return;
			}

			var flyItemViews = creationResult.Result;

			for (var i = 0; i < model.DroppedTools.Count; i++)
			{
				var droppedItem = model.DroppedTools[i];
				var flyToolView = flyItemViews[i];
				var inventoryToolComponent = view.InventoryView.GetTool(droppedItem.ToolType);

				// The bag counter counts down over the drops; three drops show 3, 2, then 1.
				var bagCounter = model.DroppedTools.Count - i;

				// Each flight runs from the inventory's fly point to the fly point of the matching
				// tool slot over FlightInventoryToolDurationMs.
				var parameters = new ItemFlyAnimationParameters(
					view.InventoryView.FlyPoint.TransformModel.WorldTransform.Position,
					view.InventoryView.GetTool(model.DroppedTools[i].ToolType).FlyPoint.TransformModel.WorldTransform.Position,
					_infoProvider.Config.FlightInventoryToolDurationMs,
					Vector2D.One);

				var flow = new Flow(token, "AddToolsToInventory");
				
				// Drops are animated one at a time: each flow is awaited before the next item
				// starts.
				await flow
					.WithVoid(() => view.InventoryView.ChangeBagCounterAsync(bagCounter))
					.WithTask(() => _flyAnimator.PlayFlyAnimationAsync(view.ProgressBar.BehindScreenPlaceholder, flyToolView, parameters, token))
					.WithVoid(() => 
					{
						// Runs after the flight lands, so the slot blinks and its count rises only
						// on arrival.
						inventoryToolComponent.ToBlinkState();
						inventoryToolComponent.ChangeToolAmount(droppedItem.Amount);
					})
					.WithVoid(() => ShowProgressBarObstacleLightAnimation(view, droppedItem, remainingObstacles))
					.Run();

				// Disposed before the cancellation check, so the view of an interrupted item is
				// still released.
				flyToolView.Dispose();

				if (token.IsCancellationRequested)
				{
					return;
				}
			}
		}

		private async Task CollectObstacleRewardAsync(int tierId, IReadOnlyList<RewardModel> rewards,
			IObstacleTrailTierContentView tierContentView, Task startCollectingRewardsTask, CancellationToken token)
		{
			// Blocks until the obstacle view requests reward collection, the event subscribed when
			// the complete flow was built.
			await startCollectingRewardsTask;

			if (token.IsCancellationRequested)
			{
				return;
			}

			// The final argument is false here and true in the finish-tier flow.
			var creationResult =
				await _obstacleTrailViewsFactory.CreateRewardViewAsync(tierId, rewards, token, false);
			
			if (creationResult.IsCancelled || token.IsCancellationRequested)
			{
				creationResult.DisposeIfCompleted();
				return;
			}
			
			var milestoneRewardsView = creationResult.Result;
			var obstacleView = tierContentView.PageCurrentTierView.ObstacleView;
			var rewardView = obstacleView.ObstacleRewardView;

			// Converts the center container's local position to world space through its parent,
			// then into the placeholder's local space, so the rewards view appears where the
			// center container is.
			var worldCenterPosition =
				tierContentView.CenterContainerNode.Parent.CalculateLocalToWorld(tierContentView.CenterContainerNode.TransformModel.Position);
			var rewardPosition =
				tierContentView.ProgressBar.BehindScreenPlaceholder.CalculateWorldToLocal(worldCenterPosition);

			milestoneRewardsView.Content.TransformModel.Position = rewardPosition;
			
			// The center container and reward view stay highlighted until the action sequence
			// finishes or the await ends through cancellation.
			using (RenderNodeUtils.HighlightNodes(tierContentView.CenterContainerNode, rewardView.Content))
			{
				// The sequence flies the reward from the obstacle's placeholder to the center,
				// with the duration taken from the fly action, then attaches the rewards view,
				// then plays the reward's default action.
				await ActionUtils.StartActionAsync(
					new Sequence(
						GetFlyItemAction(rewardView, obstacleView.RewardPlaceholder, tierContentView.CenterContainerNode,
							rewardView.GetFlyAction(), rewardView.GetFlyAction().DurationInMilliseconds),
						new FuncAction(() =>
						{
							tierContentView.ProgressBar.BehindScreenPlaceholder.AddChild(milestoneRewardsView);
						}, true),
						rewardView.GetDefaultAction()), tierContentView.FramePulse, token);
			}
		}

		private async Task UpdateTierContentAsync(IObstacleTrailTierContentView tierContentView, ObstacleTrailLevelModel currentLevel, ObstacleTrailObstacleModel nextObstacle, 
			CancellationToken token)
		{
			IOperationResult<IObstacleTrailMapPartView> tierViewCreationResult;
			// A null next obstacle builds a plain map part. Otherwise a part with the obstacle is
			// built, with the transition type indexed by level number minus one, so level 1 reads
			// index 0.
			if (nextObstacle == null)
			{
				tierViewCreationResult = await _obstacleTrailViewsFactory.CreateMapPartViewAsync(currentLevel, token);
			}
			else
			{
				tierViewCreationResult = await _obstacleTrailViewsFactory.CreateMapPartWithObstacleViewAsync(
					currentLevel.Number, nextObstacle, _infoProvider.Config.TransitionTypesByTier[currentLevel.Number - 1], token);
			}

			if (token.IsCancellationRequested || tierViewCreationResult.IsCancelled)
			{
				tierViewCreationResult.DisposeIfCompleted(); return;
			}

			var tierView = tierViewCreationResult.Result;
			
			// The new page's character starts hidden; SwitchCharacter later calls Change and Move
			// on the next page's character.
			tierView.CharacterView.Hide();

			tierContentView.AddNewPage(tierView);
		}

		/// <summary>
		/// async void, so the flow step that starts it cannot await it and continues at once. It
		/// waits for the current character to finish the obstacle, then changes the next page's
		/// character, hides the current one and moves the next.
		/// </summary>
		private static async void SwitchCharacter(IObstacleTrailTierContentView tierContentView, CancellationToken token)
		{
			await tierContentView.PageCurrentTierView.CharacterView.CompleteObstacleAsync();

			if (token.IsCancellationRequested)
			{
				return;
			}

			tierContentView.PageNextTierView.CharacterView.Change();
			tierContentView.PageCurrentTierView.CharacterView.Hide();
			tierContentView.PageNextTierView.CharacterView.Move();
		}

		private Task ShowObstacleProgressBarTooltipAsync(IObstacleTrailTierContentView view, CancellationToken token)
		{
			// Skip(1) ignores the first visible obstacle view, then takes the first completed one
			// still marked to show its completion tooltip.
			var nearestCompletedObstacleToShowTooltip = view.ProgressBar.ProgressBarVisibleObstacleViews
				.Skip(1)
				.FirstOrDefault(obstacle => obstacle.IsCompleted && obstacle.ShowCompletionTooltip);

			var obstacleId = nearestCompletedObstacleToShowTooltip?.ObstacleId ?? "nullId";

			if (nearestCompletedObstacleToShowTooltip != null)
			{
				var flow = new Flow(token, nameof(ShowObstacleProgressBarTooltipAsync));

				// Reports the tooltip state and shows the tooltip for its configured duration
				// together, then hides it.
				return flow.WithTask(() => Task.WhenAll(
						_communicationService.UpdateCompletedObstacleTooltipStateAsync(obstacleId, token),
						RunShowNextCompletedObstacleTooltipFlowAsync(nearestCompletedObstacleToShowTooltip,
							view.FramePulse, token)))
					.WithVoid(() => nearestCompletedObstacleToShowTooltip.HideCompletedObstacleTooltip())
					.Run();
			}

			return Task.CompletedTask;
		}

		private static Task ShowChangeToolAmountAnimationAsync(
			IObstacleTrailInventoryToolComponent toolComponent, ObstacleTrailGameModel currentTrail,
			ObstacleTrailObstacleModel obstacle, bool isStartingObstacle,
			IReadOnlyDictionary<int, int> inventoryTools, int progressDurationMs, CancellationToken token)
		{
			// On the starting obstacle only the part not yet filled is spent. Example: 10 in
			// inventory, 6 needed, start progress 2 animates 10 to 6.
			if (isStartingObstacle)
			{
				var fromAmount = inventoryTools[obstacle.ToolTypeNeeded];
				var toAmount = fromAmount - (obstacle.ToolAmountNeeded - currentTrail.StartPosition.ProgressOnObstacle);

				return toolComponent.ShowChangeToolAmountAnimationAsync(fromAmount, toAmount, progressDurationMs, token);
			}

			// Otherwise the full requirement is spent: 10 in inventory with 6 needed animates 10
			// to 4.
			var fromFullAmount = inventoryTools[obstacle.ToolTypeNeeded];
			var toFullAmount = fromFullAmount - obstacle.ToolAmountNeeded;

			return toolComponent.ShowChangeToolAmountAnimationAsync(fromFullAmount, toFullAmount, progressDurationMs, token);
		}
	}
}
