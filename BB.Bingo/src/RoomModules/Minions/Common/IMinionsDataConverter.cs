/*
 * Declares conversions from minions transfer objects into models; three share MinionsDto, and the
 * rest each take their own message DTO.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.RoomModules.Minions.Common.Communication.Dtos;
using BB.Bingo.RoomModules.Minions.Common.Models;
using BB.Bingo.RoomModules.Minions.Common.Models.Actions;

namespace BB.Bingo.RoomModules.Minions.Common
{
    internal interface IMinionsDataConverter
    {
        /// <summary>
        /// One MinionsDto feeds ToInfoModel, ToRoundModel and ToSummaryModel, matching the three
        /// models the minions info provider exposes.
        /// </summary>
        MinionsInfoModel ToInfoModel(MinionsDto dto);

        MinionsRoundModel ToRoundModel(MinionsDto dto);

        MinionsSummaryModel ToSummaryModel(MinionsDto dto);
        
        MinionsProgressBarUpdateModel ToProgressBarUpdateModel(MinionsProgressBarUpdateDto dto);
        
        MinionsCardConfigsModel ToCardConfigModel(MinionsCardConfigsDto dto);

        MinionsReleaseModel ToReleaseModel(MinionsReleaseDto dto);

        MinionsStepModel ToStepModel(MinionsStepDto dto);
    }
}
