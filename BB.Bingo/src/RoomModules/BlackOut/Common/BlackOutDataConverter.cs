/*
 * Extension method that builds a BlackOutInfoModel from a blackout DTO, passing only its asset
 * field.
 */
namespace BB.Bingo.RoomModules.BlackOut.Common
{
    using Features.Communication.Authentication.Dto;
    using Models;

    internal static class BlackOutDataConverter
    {
        public static BlackOutInfoModel ToModel(this BlackOutDto dto)
        {
            return new BlackOutInfoModel(dto.asset);
        }
    }
}
