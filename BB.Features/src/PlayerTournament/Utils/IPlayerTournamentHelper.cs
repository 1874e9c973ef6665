/*
 * Turns raw string values into the tournament inflow type and tab type enums.
 */
using BB.Features.PlayerTournament.Common;
using BB.Features.PlayerTournament.Communication.Dto;

namespace BB.Features.PlayerTournament.Utils
{
    public interface IPlayerTournamentHelper
    {
        TournamentInflowType ConvertToInflowType(string inflowType);
        TournamentTabType ConvertToTabType(string playerStatus);
    }
}
