/*
 * Holds one event trigger, set by the constructor and read-only afterwards.
 */
using BB.Features.FeaturedSystem.Features;

namespace BB.Features.FeaturedSystem.Triggering
{
    public class RequestableFeaturesParams
    {
        public readonly EventTrigger Trigger;
        
        public RequestableFeaturesParams(EventTrigger trigger)
        {
            this.Trigger = trigger;
        }
    }
}
