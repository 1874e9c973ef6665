/*
 * Animates the mini-game character: set its progress, start and stop its movement, catch a bingo,
 * and build a move action from a target position and a duration in milliseconds.
 */
using Monosyne.Actions.Interval;
using Monosyne;

using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame.Views
{
    internal interface IPlainTrailMiniGameCharacterComponent
    {
        event Action ReadyToStartMoving;

        Task CatchBingoAsync();
        void SetProgress(float value);
        Task StartMovementAsync();
        Task StopMovementAsync();
        AbstractIntervalAction GetMoveAction(Vector2D moveToPosition, int durationMs);
    }
}
