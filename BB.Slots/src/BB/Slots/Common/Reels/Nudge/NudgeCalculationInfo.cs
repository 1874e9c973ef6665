/*
 * Plain data holder that pairs an enumeration offset with a velocity for a nudge calculation.
 */
using Monosyne;

namespace BB.Slots.Common.Reels.Nudge
{
    public class NudgeCalculationInfo
    {
        public uint EnumerationOffset;
        public Vector2D Velocity;
    }
}
