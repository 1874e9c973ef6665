/*
 * Converts a BffDto into a BffModel in one synchronous call.
 */
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.Bff.Common
{
    internal interface IBffModuleDataConverter
    {
        BffModel ToModel(BffDto dto);
    }
}
