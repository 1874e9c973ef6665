/*
 * Groups an apparatus, a reels flow builder and a cancellation token into one object with public,
 * writable fields.
 */
using System.Threading;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Reels;

namespace BB.Slots.Common.Flow.Components
{
    internal class ReelsFlowParams
    {
        public IApparatus Apparatus;
        public IReelsFlowBuilder Builder;
        public CancellationToken Token;
    }
}
