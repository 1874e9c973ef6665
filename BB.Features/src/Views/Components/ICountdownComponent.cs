/*
 * A countdown view that also exposes its IFramePulse.
 */
using Monosyne;

using BB.Features.Utils;

namespace BB.Features.Views.Components
{
    public interface ICountdownComponent : ICountdownView
    {
        IFramePulse FramePulse { get; }
    }
}
