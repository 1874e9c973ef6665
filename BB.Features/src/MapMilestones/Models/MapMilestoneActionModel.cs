/*
 * Pairs a milestone action type with the id of the milestone it targets, as read-only fields.
 */
namespace BB.Features.MapMilestones.Models
{
    public class MapMilestoneActionModel
    {
        public readonly MapMilestoneActionType Type;
        public readonly int MapMilestoneId;
        public MapMilestoneActionModel(MapMilestoneActionType type, int mapMilestoneId)
        {
            Type = type;
            MapMilestoneId = mapMilestoneId;
        }
    }
}
