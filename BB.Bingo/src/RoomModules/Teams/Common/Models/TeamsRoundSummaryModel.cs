/*
 * Immutable snapshot of one round's teams results, set once through the constructor and never
 * changed afterwards. TeamsState reads it. RoundId must match the session's current round,
 * RoundTrophies above zero selects the longer animation, and the two reminder fractions become the
 * progress bar's start and end values.
 */
namespace BB.Bingo.RoomModules.Teams.Common.Models
{
    public class TeamsRoundSummaryModel
    {
        public readonly string PurchaseId;
        public readonly string RoundId;
        public readonly long UserCurrentTrophiesCount;
        public readonly long RoundPoints;
        public readonly long RoundTrophies;
        public readonly int BingoCount;
        /// <summary>
        /// Used directly as the progress bar value before the round, on the same scale where
        /// TeamsState treats 1f as the full bar.
        /// </summary>
        public readonly float ReminderBeforeRoundPercent;
        public readonly float ReminderAfterRoundPercent;
        public readonly long TrophiesToReachNextMilestone;
        public readonly long TrophiesToReachSharedGoal;


        public TeamsRoundSummaryModel(
            string purchaseId,
            string roundId,
            long userCurrentTrophiesCount,
            long roundPoints,
            long roundTrophies,
            int bingoCount,
            float reminderBeforeRoundPercent,
            float reminderAfterRoundPercent,
            long trophiesToReachNextMilestone,
            long trophiesToReachSharedGoal)
        {
            PurchaseId = purchaseId;
            RoundId = roundId;
            UserCurrentTrophiesCount = userCurrentTrophiesCount;
            RoundPoints = roundPoints;
            RoundTrophies = roundTrophies;
            BingoCount = bingoCount;
            ReminderBeforeRoundPercent = reminderBeforeRoundPercent;
            ReminderAfterRoundPercent = reminderAfterRoundPercent;
            TrophiesToReachNextMilestone = trophiesToReachNextMilestone;
            TrophiesToReachSharedGoal = trophiesToReachSharedGoal;
        }
    }
}
