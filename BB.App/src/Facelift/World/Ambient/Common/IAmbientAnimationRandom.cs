/*
 * Declares a cancellable wait for the next AmbientAnimationTrigger and picking an int animation
 * index for an AmbientAnimationGroup.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.World.Ambient.Models;

namespace BB.App.Facelift.World.Ambient.Common
{
    public interface IAmbientAnimationRandom
    {
        Task WaitNextTriggerAsync(AmbientAnimationTrigger model, CancellationToken token);

        int NextAnimationIndex(AmbientAnimationGroup group);
    }
}
