/*
 * Apparatus unit contract for symbol animations: starting and stopping them per
 * ReelsAnimationBatch, suspending or aborting all of them, and reading the duration of a named
 * animation on a symbol cell.
 */
using System.Threading;
using System.Threading.Tasks;
using Monosyne;

namespace BB.Slots.Common.Reels.Units
{
    public interface IAnimationUnit : IApparatusUnit
    {
        Task StartAnimationAsync(ReelsAnimationBatch batch, CancellationToken forceStopToken);
        void StopAnimation(ReelsAnimationBatch batch);
        void SuspendAllAnimations();
        void AbortAllAnimations();
        float GetAnimationDuration(Point symbol, string animationName);
    }
}
