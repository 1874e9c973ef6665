/*
 * Holds a progress format string; string.Format(ProgressFormat, 3, 5) gives "3/5".
 */
namespace BB.Features.MapMilestones
{
    public static class MapMilestoneConstants
    {
        public const string ProgressFormat = "{0}/{1}";
    }
}
