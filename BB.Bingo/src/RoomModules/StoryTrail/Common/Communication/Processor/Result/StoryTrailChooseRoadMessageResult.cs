/*
 * Result of a road choice handed on by the message processor. On success it holds the
 * over-complete flag, the next mini-game model and the summary; when only an error message is set,
 * these stay at false and null.
 */
using BB.Bingo.RoomModules.StoryTrail.Common.Models;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Communication.Processor.Result
{
    internal class StoryTrailChooseRoadMessageResult : StoryTrailMessageResult
    {
        /// <summary>
        /// Shared success instance with defaults: not over-complete, and null mini-game and summary
        /// models.
        /// </summary>
        public static readonly StoryTrailChooseRoadMessageResult Success = new StoryTrailChooseRoadMessageResult();
        public readonly bool IsOverComplete;
        public readonly StoryTrailMiniGameModel MiniGameModel;
        public readonly StoryTrailSummaryModel SummaryModel;
        public StoryTrailChooseRoadMessageResult(
            bool isOverComplete = false,
            StoryTrailMiniGameModel miniGameModel = null,
            StoryTrailSummaryModel summaryModel= null,
            string errorMessage = null) :
            base(errorMessage)
        {
            IsOverComplete = isOverComplete;
            MiniGameModel = miniGameModel;
            SummaryModel = summaryModel;
        }
    }
}
