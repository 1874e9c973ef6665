/*
 * Builds both the Blast info model and the round model from the same Blast DTO.
 */
using BB.Bingo.RoomModules.Blast.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.Blast.Common
{
    interface IBlastDataConverter
    {
        BlastInfoModel ToInfoModel(BlastDto dto);
        BlastRoundModel ToRoundModel(BlastDto dto);
    }
}
