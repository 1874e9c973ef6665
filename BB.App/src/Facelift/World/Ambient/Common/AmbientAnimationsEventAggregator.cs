/*
 * Holds one shared async event source for requests to play an ambient animation, each identified
 * by an AmbientAnimationIndex.
 */
using BB.App.Facelift.World.Ambient.Models;
using BB.Utils;

namespace BB.App.Facelift.World.Ambient.Common
{
    public class AmbientAnimationsEventAggregator
    {
        public readonly AsyncEventSource<AmbientAnimationIndex> PlayAsync = new AsyncEventSource<AmbientAnimationIndex>();
    }
}
