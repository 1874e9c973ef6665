/*
 * Wraps a round's progress together with the milestone recorded at the round start.
 */
namespace BB.Bingo.RoomModules.BingoProgressive.Common.Models
{
    class BingoProgressiveRoundModel
    {
        public readonly ProgressModel Progress;
        /// <summary>
        /// This is set after construction and stays null until assigned.
        /// </summary>
        public BingoProgressiveMilestoneModel StartRoundMilestone { get; set; }

        public BingoProgressiveRoundModel(ProgressModel progress)
        {
            Progress = progress;
        }
    }
}
