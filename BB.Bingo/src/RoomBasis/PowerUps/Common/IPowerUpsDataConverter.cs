/*
 * Converts a power-ups DTO into a PowerUpsInfoModel.
 */
using BB.Bingo.RoomBasis.PowerUps.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.PowerUps.Common;

internal interface IPowerUpsDataConverter {
    PowerUpsInfoModel ToInfoModel(PowerUpsDto dto);
}
