/*
 * Immutable holder for the story trail's skin name.
 */
namespace BB.Bingo.RoomModules.StoryTrail.Common.Models
{
    internal class StoryTrailInfoModel
    {
        public readonly string SkinName;
        public StoryTrailInfoModel(string skinName)
        {
            SkinName = skinName;
        }
    }
}
