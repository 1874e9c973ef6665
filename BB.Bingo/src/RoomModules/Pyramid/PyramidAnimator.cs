/*
 * Builds and runs the animations of the pyramid mini-game: reward icons flying along a Bezier
 * path, the jackpot increment sequence, and a looping character intro. GetRewardFlyAnimation only
 * builds an action graph and does not start it, so the caller has to run it. Each reward is added
 * to the animation node when its turn starts and is disposed when it arrives. The jackpot flow
 * starts the increment display, waits for its ReachedJackpot event, writes the new amount into the
 * jackpot tile, and then waits for the display to end.
 */
using Core.Utils;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Actions;
using BB.Bingo.RoomModules.Pyramid.Common.Models;
using BB.Bingo.RoomModules.Pyramid.MiniGame.Views;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Pyramid
{
	internal class PyramidAnimator : IPyramidAnimator
	{
		public AbstractAction GetRewardFlyAnimation(ContainerNode animationNode, IReadOnlyList<IContentView> rewards, Vector2D fromPosition, Vector2D toPosition, int durationMs, int shiftMs)
		{
			Vector2D localFromPosition = animationNode.CalculateWorldToLocal(fromPosition);
			Vector2D localToPosition = animationNode.CalculateWorldToLocal(toPosition);
			// The control point sits halfway across at the start height, and both inner points
			// repeat it. For example, going from (0,100) to (200,300) gives a control point of
			// (100,100).
			Vector2D centralFlyPoint = new Vector2D((localFromPosition.X + localToPosition.X) / 2f, localFromPosition.Y);

			var flyingActions = new List<AbstractAction>(rewards.Count);
			for (var index = 0; index < rewards.Count; index++)
			{
				var reward = rewards[index];
				var movements = new[]
				{
					new MovementParams
					{
						DurationMs = durationMs,
						PathPoints = new[] { localFromPosition, centralFlyPoint, centralFlyPoint, localToPosition }
					}
				};
				// The reward at index i waits shiftMs*i before it appears. With shiftMs of 50, the
				// third reward starts after 100 ms, and Parallel runs all of the sequences
				// together.
				flyingActions.Add(new Sequence(
					new EmptyIntervalAction(shiftMs * index),
					new FuncIntervalAction(() => animationNode.AddChild(reward), true),
					new BezierMovementAction(reward.Content, movements),
					new FuncIntervalAction(() => animationNode.RemoveChild(reward, ComponentRemoveMode.Dispose), true)));
			}

			return new Parallel(flyingActions);
		}

		public Task RunJackpotIncrementAnimationAsync(IPyramidMiniGameView miniGameView, PyramidMinigameModel miniGameModel, CancellationToken token)
		{
			Task incrementShowingTask = null;

			// The show task is only captured in the first step and awaited in the last one. The
			// display keeps animating while the flow waits for the event and updates the tile.
			return new Flow(token, "Pyramid jackpot increment flow")
				.WithVoid(() => { incrementShowingTask = miniGameView.JackpotIncrementComponent.ShowAsync(miniGameModel.JackpotPromoReward != null); })
				.WithTask(() => TaskUtils.FromEventSafe(
					a => miniGameView.JackpotIncrementComponent.ReachedJackpot += a,
					a => miniGameView.JackpotIncrementComponent.ReachedJackpot -= a,
					token))
				.WithVoid(() => IncreaseJackpotValueByIncrement(miniGameView, miniGameModel))
				.WithTask(() => incrementShowingTask)
				.Run();
		}

		public async Task RunCharacterIntroAnimationsAsync(IPyramidCharacterComponent character, CancellationToken loopCancellationToken, CancellationToken operationCancellationToken)
		{
			await character.SetStateIntroStartAsync();

			// If the loop token is already cancelled after the start phase, the looped state is
			// skipped.
			if (!loopCancellationToken.IsCancellationRequested)
			{
				character.SetStateIntroLooped();
				// Loop cancellation is checked only between CharacterIntroCompleted events, so the
				// looped state plays until the current cycle completes.
				while (!loopCancellationToken.IsCancellationRequested)
				{
					await TaskUtils.FromEvent(
						a => character.CharacterIntroCompleted += a,
						a => character.CharacterIntroCompleted -= a,
						operationCancellationToken);
				}
			}

			// When the operation is cancelled, the completed state is never set.
			if (operationCancellationToken.IsCancellationRequested)
				return;

			await character.SetStateIntroCompletedAsync();
		}

		private static void IncreaseJackpotValueByIncrement(IPyramidMiniGameView miniGameView, PyramidMinigameModel miniGameModel)
		{
			// The tile at the model's jackpot row and column is set to
			// JackpotCreditsReward.Amount.
			miniGameView.GetTile(miniGameModel.JackpotPosition.row, miniGameModel.JackpotPosition.column)
				.SetRewardValue(miniGameModel.JackpotCreditsReward.Amount);
		}
	}
}
