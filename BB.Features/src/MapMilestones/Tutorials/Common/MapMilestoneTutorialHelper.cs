/*
 * Builds tooltip names from an index, so index 2 gives "milestone_tutorial_2".
 */
namespace BB.Features.MapMilestones.Tutorials.Common
{
    internal static  class MapMilestoneTutorialHelper 
    {
        public static string GetTooltipName(int index)
        {
            return string.Format("milestone_tutorial_{0}", index);
        }

    }
}
