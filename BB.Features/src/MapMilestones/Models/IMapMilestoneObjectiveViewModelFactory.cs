/*
 * Combines an objective model with milestone data to produce an objective view model.
 */
namespace BB.Features.MapMilestones.Models
{
    public interface IMapMilestoneObjectiveViewModelFactory
    {
        MapMilestoneObjectiveViewModel Create(MapMilestoneObjectiveModel model, MapMilestoneData data);
    }
}
