/*
 * Chooses the meeple animation for one move on the Snakes and Ladders board. When the shared
 * movement state is a forward or backwards teleport, the move becomes a start animation, then the
 * teleport view's animation running in parallel with a meeple jump, then a stop animation. The
 * state is reset to Jump as soon as the animation is built. Every other state falls through to the
 * common base strategy.
 */
using BB.Features.Dice.Common.Movement;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Components.Tiles;
using BB.Features.Dice.SnakesAndLadders.Data;
using BB.Features.Dice.SnakesAndLadders.Views;
using BB.Features.Dice.SnakesAndLadders.Views.Teleports;
using Monosyne.Actions.Interval;
using JetBrains.Annotations;
using BB.Features.Dice.Common;

namespace BB.Features.Dice.SnakesAndLadders.Movement
{
	internal class SnakesAndLaddersMovingStrategy : MeepleMovementStrategy
	{
		/// <summary>
		/// The same context object fills both base parameters, so DataFacade reads and DataUpdater
		/// writes go to one state.
		/// </summary>
		public SnakesAndLaddersMovingStrategy([NotNull] ISnakesAndLaddersMinigameContext context, DiceEventAggregator eventAggregator)
			: base(context, context, eventAggregator) { }

		protected override AbstractIntervalAction GetMotionAnimationAction(IBoardView boardView, 
			IMeepleView meepleView, ITileComponent startTile, ITileComponent finishTile, out float overridenDurationMs)
		{
			// -1 means no override; the teleport branches replace it with the jump's duration, and
			// the default branch lets the base set it.
			overridenDurationMs = -1;
			
			// Throws InvalidCastException if the board view is not the Snakes and Ladders
			// implementation.
			var view = (ISnakesAndLaddersBoardView)boardView;
			switch (DataFacade.MovementState)
			{
				case Common.Movement.MovementState.TeleportForward:
				{
					// Switching to Jump before returning means a following call takes the default
					// path unless the state is set to a teleport again.
					DataUpdater.SetMovementState(Common.Movement.MovementState.Jump);
					var meeple = (ISnakesAndLaddersMeepleView) meepleView;
					// The teleport view is looked up by the move's start and finish tile indices.
					var teleport = view.GetTeleportView(startTile.Index, finishTile.Index);
					var jumpAction = meeple.GetTeleportForwardAction();
					// The reported duration covers only the jump, not the start and stop
					// animations around it.
					overridenDurationMs = jumpAction.DurationInMilliseconds;
					return new SequenceInterval(
						meeple.GetStartTeleportForwardAction(),
						new ParallelInterval(
							teleport.GetMovementAction(),
							jumpAction),
						meeple.GetStopTeleportForwardAction());
				}
				// Same shape as the forward case, but with the backwards start and stop
				// animations.
				case Common.Movement.MovementState.TeleportBackwards:
				{
					DataUpdater.SetMovementState(Common.Movement.MovementState.Jump);
					var meeple = (ISnakesAndLaddersMeepleView) meepleView;
					var teleport = view.GetTeleportView(startTile.Index, finishTile.Index);
					var jumpAction = meeple.GetTeleportForwardAction();
					overridenDurationMs = jumpAction.DurationInMilliseconds;
					return new SequenceInterval(
                        meeple.GetStartTeleportBackwardsAction(),
                        new ParallelInterval(
                            teleport.GetMovementAction(),
                            jumpAction),
                        meeple.GetStopTeleportBackwardsAction());

				}
				default:
					return base.GetMotionAnimationAction(boardView, meepleView, startTile, finishTile, out overridenDurationMs);
			}
		}
	}
}
