/*
 * Runs Pyramid animations: rewards flying between positions, the jackpot increment on the
 * mini-game view, and the character intro.
 */
using BB.Assets;
using BB.Bingo.RoomModules.Pyramid.Common.Models;
using BB.Bingo.RoomModules.Pyramid.MiniGame.Views;

using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Pyramid
{
    internal interface IPyramidAnimator
    {
        /// <summary>
        /// Returns an action without running it, built from the animation node, the rewards, start
        /// and end positions, a duration and a shift, both of which are in milliseconds.
        /// </summary>
        AbstractAction GetRewardFlyAnimation(
            ContainerNode animationNode,
            IReadOnlyList<IContentView> rewards,
            Vector2D fromPosition,
            Vector2D toPosition,
            int durationMs,
            int shiftMs);

        Task RunJackpotIncrementAnimationAsync(IPyramidMiniGameView miniGameView, PyramidMinigameModel miniGameModel, CancellationToken token);

        /// <summary>
        /// Takes separate tokens for the loop and for the operation, so each can be cancelled on
        /// its own.
        /// </summary>
        Task RunCharacterIntroAnimationsAsync(
            IPyramidCharacterComponent character,
            CancellationToken loopCancellationToken,
            CancellationToken operationCancellationToken);
    }
}
