/*
 * Animates the meeple from its current tile to a destination tile and records the new position.
 * MoveAsync announces the move and asks GetMotionAnimationAction for the body animation that fits
 * the shared MovementState. It runs that animation in parallel with a linear slide between the two
 * tile containers, adding a turn when the target tile faces left or right.
 * GetMotionAnimationAction also advances MovementState, so each call prepares the next one: a
 * start state becomes the matching move state, and a stop state becomes Jump. Subclasses can
 * override that choice and supply their own duration through the out parameter.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Utils.Tweeners;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Components.Tiles;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;

namespace BB.Features.Dice.Common.Movement
{
    internal class MeepleMovementStrategy : IMeepleMovementStrategy
    {
        /// <summary>
        /// Sentinel for no duration override; MoveAsync then uses the animation's own length.
        /// </summary>
        protected const int UndefinedDuration = -1;
        protected readonly DiceEventAggregator EventAggregator;

        public MeepleMovementStrategy(
            IDiceMinigameDataUpdater dataUpdater,
            IDiceMinigameDataFacade dataFacade,
            DiceEventAggregator eventAggregator)
        {
            DataUpdater = dataUpdater;
            DataFacade = dataFacade;
            EventAggregator = eventAggregator;
        }

        protected IDiceMinigameDataUpdater DataUpdater { get; }

        protected IDiceMinigameDataFacade DataFacade { get; }

        public Task MoveAsync(IBoardView boardView, IMeepleView meepleView, int destinationTileIndex, CancellationToken token)
        {
            EventAggregator.MeepleMoving.Raise(destinationTileIndex);
            
            // Must be read before SetCurrentTile below, which overwrites CurrentTileIndex with the
            // destination.
            ITileComponent startTile = boardView.GetTile(DataFacade.CurrentTileIndex);
            ITileComponent finishTile = boardView.GetTile(destinationTileIndex);

            float overridenDurationMs;

            AbstractIntervalAction motionAction = GetMotionAnimationAction(boardView, meepleView, startTile, finishTile, out overridenDurationMs);
            
            // Compared with a tolerance because the value is a float. Example: in Jump state with
            // MeepleJumpDurationMs at 400, the slide lasts 400 ms whatever the jump animation's
            // length; in MoveForward state the value stays -1, so the slide takes the move
            // animation's DurationInMilliseconds.
            float motionDurationMs = Math.Abs(overridenDurationMs - UndefinedDuration) < 0.01
                ? motionAction.DurationInMilliseconds
                : overridenDurationMs;

            var movementAction = new MoveFromToObjectAction(meepleView.Content, startTile.Container, finishTile.Container)
                .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                .WithTimeFunction(Linear.LinearOnUnitIntervalDelegate)
                .WithDuration(motionDurationMs);
            
            // The turn is added after the duration is taken, so it never changes the slide's
            // length.
            if (finishTile.Direction != TileDirection.Undefined)
            {
                motionAction = new ParallelInterval(
                    motionAction,
                    meepleView.GetTurnAction(finishTile.Direction));
            }

            // The data is updated as soon as the animation is built, before it plays, so anything
            // reading CurrentTileIndex during the move already sees the destination.
            DataUpdater.SetCurrentTile(destinationTileIndex);

            // The returned task is driven by the meeple content's frame pulse and honours the
            // cancellation token.
            return new ParallelInterval(movementAction, motionAction)
                .StartActionAsync(meepleView.Content.GetFramePulse(), token);
        }

        protected virtual AbstractIntervalAction GetMotionAnimationAction(IBoardView boardView, IMeepleView meepleView, ITileComponent startTile, ITileComponent finishTile, out float overridenDurationMs)
        {
            overridenDurationMs = UndefinedDuration;
            // Only the Start and Stop states change MovementState here; MoveForward, MoveBackward
            // and Jump leave it as it is, so repeated moves keep the same animation.
            switch (DataFacade.MovementState)
            {
                case MovementState.Jump:
                    // Only this branch sets an override, taken from the UI config to match the
                    // fast or normal jump.
                    AbstractIntervalAction jumpAction = DataFacade.GameSpeedIncreased
                        ? meepleView.GetFastJumpAction()
                        : meepleView.GetJumpAction();
                    overridenDurationMs = DataFacade.GameSpeedIncreased
                        ? DataFacade.UiConfig.MeepleJumpFastDurationMs
                        : DataFacade.UiConfig.MeepleJumpDurationMs;
                    return new SequenceInterval(jumpAction, meepleView.GetStopAction());
                case MovementState.StartMoveForward:
                    DataUpdater.SetMovementState(MovementState.MoveForward);
                    // Leaving the start tile plays that tile's land action alongside the meeple's
                    // start animation.
                    return new ParallelInterval(
                        startTile.GetOnLandAction(),
                        meepleView.GetStartMoveForwardAction());
                case MovementState.StartMoveBackward:
                    DataUpdater.SetMovementState(MovementState.MoveBackward);
                    return new ParallelInterval(
                        startTile.GetOnLandAction(),
                        meepleView.GetStartMoveBackwardAction());
                case MovementState.MoveForward:
                    return meepleView.GetMoveForwardAction();
                case MovementState.MoveBackward:
                    return meepleView.GetMoveBackwardAction();
                case MovementState.StopMoveForward:
                    DataUpdater.SetMovementState(MovementState.Jump);
                    return meepleView.GetStopMoveForwardAction();
                case MovementState.StopMoveBackward:
                    DataUpdater.SetMovementState(MovementState.Jump);
                    return meepleView.GetStopMoveBackwardAction();
                default:
                    // Any MovementState value without a case here throws.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
