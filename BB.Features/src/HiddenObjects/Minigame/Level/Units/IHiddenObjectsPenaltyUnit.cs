/*
 * Processes a miss click at a touch position asynchronously, and reports charged penalties through
 * the integer argument of PenaltyCharged.
 */
namespace BB.Features.HiddenObjects.Minigame.Level.Units
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Monosyne;

    internal interface IHiddenObjectsPenaltyUnit
    {
        event Action<int> PenaltyCharged;

        Task ProcessMissClickAsync(Vector2D touchPosition, CancellationToken token);
    }
}
