/*
 * Processes a read-only list of unlock animation data, which stops when stopToken is cancelled.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Stars.Models;

namespace BB.App.Map.Processors.Animation
{
    public interface IUnlockAnimationProcessor
    {
        Task ProcessAnimationAsync(IReadOnlyList<AnimationData> animationData, CancellationToken stopToken);
    }
}
