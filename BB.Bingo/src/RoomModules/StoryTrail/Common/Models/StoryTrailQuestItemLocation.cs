/*
 * A two-value enum that separates road from crossroad locations; Road is 0 because it is the first
 * member.
 */
namespace BB.Bingo.RoomModules.StoryTrail.Common.Models
{
    internal enum StoryTrailQuestItemLocation
    {
        Road, 
        Crossroad
    }
}
