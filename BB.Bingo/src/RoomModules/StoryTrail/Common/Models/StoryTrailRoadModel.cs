/*
 * Immutable road, running from FromCrossroadId to ToCrossroadId, with a length, difficulty,
 * completion flag and milestones. StoryTrailWorldModel follows ToCrossroadId to find a road's
 * direction and to check for the end of the world. Length is the denominator in
 * GetCurrentProgress, and a value of 0 is treated as 0%.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Models
{
    internal class StoryTrailRoadModel
    {
        public readonly int Id;
        public readonly int FromCrossroadId;
        public readonly int ToCrossroadId;
        public readonly int Length;
        public readonly int Difficulty;
        public readonly bool IsCompleted;
        public readonly IReadOnlyList<StoryTrailMilestoneModel> Milestones;

        public StoryTrailRoadModel(
            int id,
            int fromCrossroadId,
            int toCrossroadId,
            int length,
            int difficulty,
            bool isCompleted,
            IReadOnlyList<StoryTrailMilestoneModel> milestones)
        {
            Id = id;
            FromCrossroadId = fromCrossroadId;
            ToCrossroadId = toCrossroadId;
            Length = length;
            Difficulty = difficulty;
            IsCompleted = isCompleted;
            Milestones = milestones;
        }
    }
}
