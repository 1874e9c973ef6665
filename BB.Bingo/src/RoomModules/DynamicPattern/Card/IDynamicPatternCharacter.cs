/*
 * A character on a dynamic pattern card that waits for and takes a spawn square, moves along a
 * path and reports its position and its waiting and interrupted status. Movement and spawn waiting
 * are awaitable and cancellable; stopping the animation and spawning are synchronous.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.DynamicPattern.Common.Models;
using BB.Bingo.RoomModules.DynamicPattern.PreviewCards.Views;
using Monosyne;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomModules.DynamicPattern.Card
{
    internal interface IDynamicPatternCharacter
    {
        bool IsAwaitingForSpawnFinished { get; }
        bool IsMovementInterrupted { get; }
        int CurrentPosition { get; }

        void StopCurrentAnimation();

        /// <summary>
        /// Besides the path, the call takes whether this is a bingo and whether to skip the bottom
        /// row.
        /// </summary>
        Task StartMovementAsync(DynamicPatternPathModel path, bool isBingo, bool skipBottomRow,
            CancellationToken token);

        Task StartAwaitingForSpawnAsync(IReadOnlyList<DynamicPatternPathSquareModel> spawns, CancellationToken token);
        void SpawnCharacter(DynamicPatternPathSquareModel freeSpawn);
    }
}
