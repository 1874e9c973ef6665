/*
 * Carries the number of wild reels or cells to animate, plus an animation type string, from the
 * processor to the cover and reveal nodes; the type defaults to an empty string.
 */
using BB.Slots.Common.Flow.Modules.Common.Processors;

namespace BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Data
{
    internal class WildReelsAnimationData : IFlowProcessorData
    {
        public readonly int WildReelsCount;
        public readonly string Type;

        public WildReelsAnimationData(int wildReelsCount, string type = "")
        {
            WildReelsCount = wildReelsCount;
            Type = type;
        }
    }
}
