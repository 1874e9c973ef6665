/*
 * Mutable per-entity animation state, shared by reference between AbstractAnimationSystem's
 * methods.
 */
using Monosyne.Actions.Interval;

namespace BB.Features.Reels.Systems
{
    public class EntityAnimationInfo
    {
        public float TimeScale;
        public float LastUpdateTime;
        public float ScaledDuration;
        public AbstractIntervalAction Action;
    }
}
