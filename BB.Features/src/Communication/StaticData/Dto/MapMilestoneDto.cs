/*
 * A named map milestone that groups city ids with a progress cap; the repository keys milestones
 * by milestone_id.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class MapMilestoneDto
    {
        public int milestone_id;
        public string name;
        public int[] cities;
        public int max_progress;
        public int coming_soon;
    }
}
