/*
 * Bundles a canvas container, a frame pulse and a cancellation token for animations.
 */
using System.Threading;

using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Views
{
    public interface IAnimationContext
    {
        ContainerNode Canvas { get; }

        IFramePulse FramePulse { get; }

        CancellationToken Token { get; }
    }
}
