/*
 * Try-style lookup of milestone view models by id, plus Lock and Release calls that take the same
 * id.
 */
using BB.Features.MapMilestones.Models;

namespace BB.Features.MapMilestones.Models
{
    public interface IMapMilestoneViewModelProvider
    {
        bool TryGet(int milestoneId, out MapMilestoneViewModel mapMilestoneViewModel);
        void Lock(int milestoneId);
        void Release(int milestoneId);
    }
}
