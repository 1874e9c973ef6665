/*
 * Converts a teams round summary DTO into the round summary model used by the room module.
 */
using BB.Bingo.RoomModules.Teams.Common.Communication.Dtos;
using BB.Bingo.RoomModules.Teams.Common.Models;

namespace BB.Bingo.RoomModules.Teams.Common
{
    public interface ITeamsDataConverter
    {
        TeamsRoundSummaryModel ToRoundSummaryModel(TeamsRoundSummaryDto dto);
    }
}
