/*
 * A no-op IMapMilestoneProcessor. Initializing, deinitializing and updating milestones on map
 * sections and views all do nothing.
 */
using BB.App.Map.Views;

namespace BB.App.Map.Processors
{
    public class NullMapMilestoneProcessor : IMapMilestoneProcessor
    {
        public void InitializeSectionMilestones(IMapSectionView sectionView)
        {
        }

        public void DeinitializeSectionMilestones(IMapSectionView sectionView)
        {
        }

        public void Update(int milestoneId, IMapMilestoneView view)
        {
        }
    }
}
