/*
 * API contract that fetches the boost widget feature for a city id as a response DTO.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Thanksgiving.Common.Communication.Dto;

namespace BB.Bingo.RoomModules.Thanksgiving.Common.Communication.Api
{
    internal interface IThanksgivingApi
    {
        Task<GetBoostWidgetFeatureResponseDto> GetBoostWidgetFeatureAsync(int cityId);
    }
}
