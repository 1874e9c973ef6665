/*
 * Immutable result of moving through one tier: moves, start and end progress, completed milestones
 * and time left. Helpers tell whether the tier was finished and whether the user is ahead of the
 * bot.
 */
using System;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.HorseRace.Common.Models
{
    internal class HorseRaceTierProgressModel
    {
        public readonly int Moves;
        public readonly HorseRaceTierModel TierModel;
        public readonly int StartProgress;
        public readonly int EndProgress;
        public readonly IReadOnlyList<HorseRaceCompletedMilestoneModel> CompletedMilestones;
        public readonly TimeSpan TimeLeft;

        /// <summary>
        /// The tier counts as finished only when end progress equals the tier size exactly.
        /// </summary>
        public bool IsTierFinished => TierModel.Size == EndProgress;
        /// <summary>
        /// The user must be strictly ahead: with bot progress 75, end progress 80 is winning and 75
        /// is not.
        /// </summary>
        public bool IsUserWinning => EndProgress > TierModel.CalculateBotBalancedProgress(TimeLeft);

        public HorseRaceTierProgressModel(
            int moves,
            HorseRaceTierModel tierModel,
            int startProgress,
            int endProgress,
            IReadOnlyList<HorseRaceCompletedMilestoneModel> completedMilestones,
            TimeSpan timeLeft)
        {
            Moves = moves;
            TierModel = tierModel;
            StartProgress = startProgress;
            EndProgress = endProgress;
            CompletedMilestones = completedMilestones;
            TimeLeft = timeLeft;
        }
    }
}
