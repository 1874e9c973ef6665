/*
 * Data carrier for one teams round summary message. The messaging listener delivers it, and the
 * data converter turns it into a round summary model.
 */
namespace BB.Bingo.RoomModules.Teams.Common.Communication.Dtos
{
    public class TeamsRoundSummaryDto
    {
        public string roundPurchaseId;
        public string roundId;
        public long userCurrentTrophiesCount;
        public long roundPoints;
        public long roundTrophies;
        public int bingoCount;
        public float reminderBeforeRoundPercent;
        public float reminderAfterRoundPercent;
        public long trophiesToReachNextMilestone;
        public long trophiesToReachSharedGoal;
    }
}
