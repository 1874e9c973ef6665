/*
 * API contract that takes arrays of objective ids, with one call collecting their rewards and one
 * marking them viewed, each returning its own response DTO.
 */
using BB.Features.MapMilestones.Communication.Dto;
using System.Threading.Tasks;

namespace BB.Features.MapMilestones.Communication
{
    public interface IMapMilestoneApi
    {
        Task<CollectObjectiveRewardsResponse> CollectObjectivesAsync(int[] objectiveIds);
        Task<MarkObjectivesAsViewedResponse> MarkObjectivesAsViewedAsync(int[] objectiveIds);
    }
}
