/*
 * An event carrying one integer milestone id, fixed at construction.
 */
using BB.Controllers;

namespace BB.Features.Events
{
    public class OpenMapMilestoneEvent : IEvent
    {
        public readonly int MilestoneId;

        public OpenMapMilestoneEvent(int milestoneId)
        {
            MilestoneId = milestoneId;
        }
    }
}
