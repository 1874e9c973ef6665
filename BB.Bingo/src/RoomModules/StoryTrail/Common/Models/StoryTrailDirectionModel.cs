/*
 * Exits at a crossroad: left, right and default road ids, with IsMultiple and IsFinal flags.
 * StoryTrailWorldModel.IsEndOfWorld reads IsFinal once a road's end is reached.
 */
namespace BB.Bingo.RoomModules.StoryTrail.Common.Models
{
    internal class StoryTrailDirectionModel
    {
        public readonly bool IsMultiple;
        public readonly bool IsFinal;
        public readonly int LeftRoadId;
        public readonly int RightRoadId;
        public readonly int DefaultRoadId;
        public StoryTrailDirectionModel(
            bool isMultiple,
            bool isFinal,
            int leftRoadId,
            int rightRoadId,
            int defaultRoadId)
        {
            IsMultiple = isMultiple;
            IsFinal = isFinal;
            LeftRoadId = leftRoadId;
            RightRoadId = rightRoadId;
            DefaultRoadId = defaultRoadId;
        }
    }
}
