/*
 * Looks up the MapMilestoneData for an integer milestone id.
 */
using BB.Features.MapMilestones.Models;

namespace BB.Features.MapMilestones
{
    public interface IMapMilestoneDataProvider
    {
        MapMilestoneData GetData(int milestoneId);
    }
}
