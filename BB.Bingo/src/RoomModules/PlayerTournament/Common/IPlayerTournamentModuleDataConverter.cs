/*
 * Maps tournament transfer objects to module models. Info can come from a tournament DTO or a
 * contest run DTO; both take the previous rank, which may be null, and the contest run also takes
 * points per mode.
 */
using BB.Bingo.RoomModules.PlayerTournament.Common.Models;
using BB.Bingo.RoomModules.PlayerTournament.RoundSummary.Views;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.PlayerTournament.Communication.Dto;

namespace BB.Bingo.RoomModules.PlayerTournament.Common
{
    internal interface IPlayerTournamentModuleDataConverter
    {
        PlayerTournamentInfoModel ToInfoModel(CityPlayerTournamentDto dto, int? oldRank);
        PlayerTournamentInfoModel ToInfoModel(CityContestRunDto dto, int? oldRank, int[] pointsByMode);
        ContestScoreUpdateModel ToContestScoreUpdateModel(ContestScoreUpdateDto dto);
    }
}
