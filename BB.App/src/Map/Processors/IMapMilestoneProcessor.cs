/*
 * Sets up and tears down milestones for one section view, and updates a single milestone view by
 * id.
 */
using BB.App.Map.Views;

namespace BB.App.Map.Processors
{
    public interface IMapMilestoneProcessor
    {
        void InitializeSectionMilestones(IMapSectionView sectionView);

        void DeinitializeSectionMilestones(IMapSectionView sectionView);

        void Update(int milestoneId, IMapMilestoneView view);
    }
}
