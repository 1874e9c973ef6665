/*
 * Plays map animations for a batch of animation data, stopping early when the token is cancelled.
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
