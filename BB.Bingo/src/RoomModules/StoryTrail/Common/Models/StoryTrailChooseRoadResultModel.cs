/*
 * Immutable result of a road choice as returned by the service. It holds road and remaining
 * progress, an over-complete flag, the next mini-game and a summary. The message processor
 * compares LeftProgress with the caller's expected value. It also requires MiniGameModel when
 * IsOverComplete is true.
 */
namespace BB.Bingo.RoomModules.StoryTrail.Common.Models
{
    internal class StoryTrailChooseRoadResultModel
    {
        public readonly int RoadProgress;
        /// <summary>
        /// Remaining progress after the choice; any difference from the caller's expectation makes
        /// the processor report an error.
        /// </summary>
        public readonly int LeftProgress;
        public readonly bool IsOverComplete;
        public readonly StoryTrailMiniGameModel MiniGameModel;
        public readonly StoryTrailSummaryModel SummaryModel;
        public StoryTrailChooseRoadResultModel(
            int roadProgress,
            int leftProgress,
            bool isOverComplete,
            StoryTrailMiniGameModel miniGameModel,
            StoryTrailSummaryModel summaryModel)
        {
            RoadProgress = roadProgress;
            LeftProgress = leftProgress;
            IsOverComplete = isOverComplete;
            MiniGameModel = miniGameModel;
            SummaryModel = summaryModel;
        }
    }
}
