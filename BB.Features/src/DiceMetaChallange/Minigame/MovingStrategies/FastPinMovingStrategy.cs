/*
 * Moves the pin tile by tile as one combined animation, forward or backward depending on the mode
 * fixed at construction. AnimateMoving builds a list of per-step actions, each a linear move that
 * may be paired with a turn. MovePinAsync runs that list in sequence, in parallel with the pin's
 * fast-move effect and the tier progress animation toward the end tile. Indexes wrap around the
 * board in either direction.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure;
using BB.Features.DiceMetaChallange.Minigame.Tiles;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Utils.Tweeners;

namespace BB.Features.DiceMetaChallange.Minigame.MovingStrategies
{
    internal class FastPinMovingStrategy : IPinMovingStrategy
    {
        /// <summary>
        /// Each tile step lasts this long; for example, 4 steps take 1000 ms.
        /// </summary>
        private const int StepDurationMs = 250;

        private readonly PinMovingMode _mod;

        public FastPinMovingStrategy(PinMovingMode mod)
        {
            _mod = mod;
        }

        public Task MovePinAsync(IDiceMetaMiniGameView metaMiniGameView, Dictionary<int, ITile> tiles, int startTileIndex, int endTileIndex, CancellationToken cancellationToken)
        {
            // An index at or beyond the tile count skips all animation and returns a completed
            // task that holds the empty action.
            if (endTileIndex >= metaMiniGameView.TilesCount || startTileIndex >= metaMiniGameView.TilesCount)
                return Task.FromResult<AbstractIntervalAction>(EmptyAction.Instance);
            var moveActions = AnimateMoving(metaMiniGameView, metaMiniGameView.PinView, startTileIndex, endTileIndex);
            // The three animations run in parallel. The fast-move effect gets one step's duration
            // per list entry, and in Back mode that count includes the initial reverse turn.
            return ActionUtils.StartActionAsync(
                new ParallelInterval(
                    new SequenceInterval(moveActions),
                    metaMiniGameView.PinView.FastMove(_mod, moveActions.Count * StepDurationMs),
                    metaMiniGameView.TierProgressComponent.GetProgressAnimation(endTileIndex)
                    ), metaMiniGameView.FramePulse, cancellationToken);
        }

        private List<AbstractIntervalAction> AnimateMoving(IDiceMetaMiniGameView metaMiniGameView, IPinView pinView, int currentTileIndex, int endTileIndex)
        {
            var actions = new List<AbstractIntervalAction>();
            // In Back mode, a starting tile that carries a direction adds a reverse turn as the
            // first action, before any step.
            if (_mod == PinMovingMode.Back && metaMiniGameView.IsTileHaveDirection(currentTileIndex))
            {
                var pinTurnAction = pinView.ReverseTurn(metaMiniGameView.GetPinDirectionByTileIndex(currentTileIndex));
                actions.Add(pinTurnAction);
            }
            // Walks one tile per iteration until the end index is reached. If start equals end,
            // the list holds at most the initial turn. The loop relies on both indexes lying
            // within the board so that wrapping reaches the end.
            while (currentTileIndex != endTileIndex)
            {
                var nextTileIndex = IncrementTileIndex(currentTileIndex, metaMiniGameView.TilesCount);
                var currentTileNode = metaMiniGameView.GetTile(currentTileIndex);
                var nextTileNode = metaMiniGameView.GetTile(nextTileIndex);
                // No turn by default, so every step still pairs a move with some action.
                var turnAction = EmptyAction.Instance as AbstractIntervalAction;
                if (metaMiniGameView.IsTileHaveDirection(nextTileIndex))
                {                    
                    // Forward turns to the next tile's direction. Back uses a reverse turn but
                    // skips it on the final tile, so no turn plays on arrival.
                    if (_mod == PinMovingMode.Forward)
                    {
                        turnAction = pinView.Turn(metaMiniGameView.GetPinDirectionByTileIndex(nextTileIndex));
                    }
                    else if (nextTileIndex != endTileIndex)
                    {
                        turnAction = pinView.ReverseTurn(metaMiniGameView.GetPinDirectionByTileIndex(nextTileIndex));
                    }
                }
                // A step's turn and move run together, and the move is linear in both position and
                // time.
                actions.Add(new ParallelInterval(turnAction, 
                        new MoveFromToObjectAction(
                                pinView.Content, 
                                currentTileNode, 
                                nextTileNode
                            )
                            .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                            .WithTimeFunction(Linear.LinearOnUnitIntervalDelegate)
                            .WithDuration(StepDurationMs)
                    ));
                currentTileIndex = nextTileIndex;
            }

            return actions;
        }

        /// <summary>
        /// Wraps both ways on a board of 10: forward from 9 gives (9+1)%10 = 0, and back from 0
        /// gives (0-1+10)%10 = 9. Adding the count first keeps the back result non-negative,
        /// because C# % keeps the sign of the left operand.
        /// </summary>
        private int IncrementTileIndex(int index, int totalTilesCount)
        {
            return _mod == PinMovingMode.Forward
                ? (index + 1) % totalTilesCount
                : (index - 1 + totalTilesCount) % totalTilesCount;
        }
    }
}
