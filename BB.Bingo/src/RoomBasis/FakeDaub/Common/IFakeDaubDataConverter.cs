/*
 * Converts a fake daub DTO into a FakeDaubInfoModel.
 */
using BB.Bingo.RoomBasis.FakeDaub.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.FakeDaub.Common;

internal interface IFakeDaubDataConverter {
    FakeDaubInfoModel ConvertToInfoModel(FakeDaubDto dto);
}
