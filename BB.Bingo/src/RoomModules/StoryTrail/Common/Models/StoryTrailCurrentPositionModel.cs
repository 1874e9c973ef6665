/*
 * Player location as a road id plus a position along that road. GetCurrentProgress divides
 * Position by the road's Length.
 */
namespace BB.Bingo.RoomModules.StoryTrail.Common.Models
{
    internal class StoryTrailCurrentPositionModel
    {
        public readonly int RoadId;
        public readonly int Position;
        
        public StoryTrailCurrentPositionModel(int roadId, int position)
        {
            RoadId = roadId;
            Position = position;
        }
    }
}
