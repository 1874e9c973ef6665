/*
 * Maps a server round summary DTO field by field into the immutable TeamsRoundSummaryModel, with
 * the DTO's roundPurchaseId becoming PurchaseId. Arguments must follow the constructor's order,
 * because several neighbouring parameters share a type and a swap would still compile.
 */
using BB.Bingo.RoomModules.Teams.Common.Communication.Dtos;
using BB.Bingo.RoomModules.Teams.Common.Models;

namespace BB.Bingo.RoomModules.Teams.Common
{
    internal class TeamsDataConverter : ITeamsDataConverter
    {
        public TeamsRoundSummaryModel ToRoundSummaryModel(TeamsRoundSummaryDto dto)
        {
            return new TeamsRoundSummaryModel(
                dto.roundPurchaseId,
                dto.roundId,
                dto.userCurrentTrophiesCount,
                dto.roundPoints,
                dto.roundTrophies,
                dto.bingoCount,
                dto.reminderBeforeRoundPercent,
                dto.reminderAfterRoundPercent,
                dto.trophiesToReachNextMilestone,
                dto.trophiesToReachSharedGoal);
        }
    }
}
