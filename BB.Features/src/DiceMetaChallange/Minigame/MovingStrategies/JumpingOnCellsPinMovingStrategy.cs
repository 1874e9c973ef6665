/*
 * Moves the pin forward one tile at a time and awaits each hop before the next. Each hop runs
 * several actions in parallel: a jump (or nothing when game speed is raised), a move that lasts as
 * long as that jump, a jump sound and the tier progress step. The pin is then stopped and a short
 * pause follows. After each hop, the landed tile gets OnPinJumpedInAsync if the dictionary holds
 * it. After the last hop, the end tile is highlighted if the dictionary holds it. Cancellation is
 * checked after each animation and ends the walk.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.DiceMetaChallange.Infrastructure;
using BB.Features.DiceMetaChallange.Minigame.Animations;
using BB.Features.DiceMetaChallange.Minigame.Common;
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
    internal class JumpingOnCellsPinMovingStrategy : IPinMovingStrategy
    {
        /// <summary>
        /// Pause after each hop, passed through the speed service's CorrectDuration.
        /// </summary>
        private const int DelayAfterEachJumpMs = 70;
        private const string PinJumpSoundId = "sound_mg_jump";

        private readonly ITilesAnimator _tilesAnimator;
        private readonly IDiceMetaSoundPlayer _diceMetaSoundPlayer;
        private readonly IDiceMetaGameSpeedService _gameSpeedService;

        public JumpingOnCellsPinMovingStrategy(ITilesAnimator tilesAnimator, IDiceMetaSoundPlayer diceMetaSoundPlayer, IDiceMetaGameSpeedService gameSpeedService)
        {
            _tilesAnimator = tilesAnimator;
            _diceMetaSoundPlayer = diceMetaSoundPlayer;
            _gameSpeedService = gameSpeedService;
        }

        public async Task MovePinAsync(IDiceMetaMiniGameView metaMiniGameView, Dictionary<int, ITile> tiles, int startTileIndex, int endTileIndex, CancellationToken cancellationToken)
        {
            // An index at or beyond the tile count ends the move at once. If start equals end the
            // loop is skipped, but the end tile may still be highlighted.
            if (endTileIndex >= metaMiniGameView.TilesCount || startTileIndex >= metaMiniGameView.TilesCount) return;
            var currentTileIndex = startTileIndex;
            while (currentTileIndex != endTileIndex)
            {
                var nextTileIndex = IncrementTileIndex(currentTileIndex, metaMiniGameView.TilesCount);
                var currentTileNode = metaMiniGameView.GetTile(currentTileIndex);
                var nextTileNode = metaMiniGameView.GetTile(nextTileIndex);
                // With speed increased, EmptyAction replaces the jump, and the move takes that
                // empty action's duration too.
                AbstractIntervalAction jumpAction =
                    _gameSpeedService.SpeedIncreased ? EmptyAction.Instance : metaMiniGameView.PinView.Jump();
                var moveAction = new MoveFromToObjectAction(metaMiniGameView.PinView.Content, currentTileNode, nextTileNode)
                    .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                    .WithTimeFunction(Linear.LinearOnUnitIntervalDelegate)
                    .WithDuration(jumpAction.DurationInMilliseconds);
                // The turn is merged in after the move's duration was taken from the jump, so
                // adding it does not change the move's length.
                if (metaMiniGameView.IsTileHaveDirection(nextTileIndex))
                {
                    jumpAction = new ParallelInterval(jumpAction, metaMiniGameView.PinView.Turn(metaMiniGameView.GetPinDirectionByTileIndex(nextTileIndex)));
                }
                // The sound fires from an interval action so it starts with the hop. Stop runs
                // after the parallel group ends, followed by the pause.
                await new SequenceInterval(
                        new ParallelInterval(
                            moveAction,
                            jumpAction, 
                            new FuncIntervalAction(() =>
                            {
                                _diceMetaSoundPlayer.PlaySound(PinJumpSoundId, false, false, true);                            
                            }),
                            metaMiniGameView.TierProgressComponent.GetProgressAnimation(nextTileIndex)
                            ),
                        metaMiniGameView.PinView.Stop(),
                        new EmptyIntervalAction(_gameSpeedService.CorrectDuration(DelayAfterEachJumpMs))
                    )
                    .StartActionAsync(metaMiniGameView.FramePulse, cancellationToken);
                // On cancellation the index is not advanced and no tile is notified.
                if (cancellationToken.IsCancellationRequested) return;
                currentTileIndex = nextTileIndex;
                // Indexes with no entry in the dictionary are passed over without a callback.
                if (tiles.ContainsKey(currentTileIndex))
                {
                    await tiles[currentTileIndex].OnPinJumpedInAsync(cancellationToken);
                }
            }
            if (tiles.ContainsKey(endTileIndex))
            {
                // The highlight action is obtained asynchronously, then started without awaiting
                // it, so this method returns while the highlight still plays.
                var highlightTileAction = await _tilesAnimator.GetHighlightTileActionAsync(metaMiniGameView, endTileIndex, cancellationToken);
                if (cancellationToken.IsCancellationRequested) return;
                highlightTileAction.StartAction(metaMiniGameView.FramePulse);
            }            
        }

        /// <summary>
        /// Forward-only wrap; on a board of 10, (9+1)%10 = 0.
        /// </summary>
        private static int IncrementTileIndex(int value, int tilesCount)
        {
            return (value + 1) % tilesCount;
        }
    }
}
