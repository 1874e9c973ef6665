/*
 * Converts a header DTO into a HeaderInfoModel.
 */
using BB.Bingo.RoomBasis.Header.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.Header.Common;

internal interface IHeaderDataConverter {
    HeaderInfoModel ToInfoModel(HeaderDto dto);
}
